using UnityEngine;

/// <summary>
/// The rider of the motorcycle level, disabled until the level enables it. The keys, else the
/// stick, move it; vertically it stays within the stage limits, and ground is its lane (its y).
/// </summary>
public class PlayerMotorcycleControl : MonoBehaviour {

    public float maxSpeed = 4f;
    public float ground;
    public float limiteSuperiorEscenario;
    public float limiteInferiorEscenario;

    private Animator anim;
    private GameObject Joystick;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void GetJoystick(GameObject joystick)
    {
        this.Joystick = joystick;
    }

    void Update()
    {
        // Keys give exactly ±1, as for PlayerControl; with no key held the stick is read.
        float h = Joystick.GetComponent<Joystick>().movimiento.x;
        float j = Joystick.GetComponent<Joystick>().movimiento.y;
        if (Input.GetButton("Horizontal"))
            h = Input.GetAxis("Horizontal") > 0 ? 1 : -1;
        if (Input.GetButton("Vertical"))
            j = Input.GetAxis("Vertical") > 0 ? 1 : -1;

        if (transform.position.y <= limiteInferiorEscenario && j < 0) { j = 0; }
        if (transform.position.y >= limiteSuperiorEscenario && j > 0) { j = 0; }

        transform.position += (Vector3.right * h + Vector3.up * j) * maxSpeed * Time.deltaTime;
        ground = transform.position.y;

        if (Input.GetButtonDown("Punch"))
            anim.SetTrigger("Punch");
        if (Input.GetButtonDown("Kick"))
            anim.SetTrigger("Kick");
    }
}
