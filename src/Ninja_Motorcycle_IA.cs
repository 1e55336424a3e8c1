using UnityEngine;

/// <summary>
/// Enemy rider (tagged Enemy): rides to one of its five movement indicators, then to another picked
/// at random. A punch or kick, or KillMotoEnemy, kills it: the level counts it once and it is gone.
/// </summary>
public class Ninja_Motorcycle_IA : MonoBehaviour {

    public GameObject[] InidicadorMovimiento = new GameObject[5];
    public float runSpeed = 3f;

    private int destino;
    private bool muerto;

    void Start()
    {
        destino = Random.Range(0, InidicadorMovimiento.Length);
    }

    void Update()
    {
        Vector3 objetivo = InidicadorMovimiento[destino].transform.position;
        transform.position = Vector3.MoveTowards(transform.position, objetivo, runSpeed * Time.deltaTime);
        if (transform.position == objetivo)
            destino = Random.Range(0, InidicadorMovimiento.Length);
    }

    void OnTriggerEnter2D(Collider2D golpe)
    {
        if (golpe.CompareTag("Punch") || golpe.CompareTag("Kick"))
            KillMotoEnemy();
    }

    public void KillMotoEnemy()
    {
        if (muerto)
            return;
        muerto = true;
        GameObject.FindGameObjectWithTag("LevelController").GetComponent<ControlNivelMoto>().RegistrarMuerteMoto();
        Destroy(gameObject);
    }
}
