/*
 * Unity component that re-enables an on-screen joystick texture and a buttons object, and spawns
 * an effect prefab just below this object.
 */
using UnityEngine;

public class CharlieIA : MonoBehaviour
{

    public GameObject Joystick;
    public GameObject Buttons;
    public GameObject Effect;
    private Animator anim;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ActiveThings()
    {
        Joystick.GetComponent<GUITexture>().enabled = true;
        Buttons.SetActive(true);
    }
    public void generarEfectoCharle()
    {
        // Spawns half a unit below this object; the two-argument Vector3 sets z to 0, whatever
        // this object's z is.
        Object.Instantiate(Effect,
            new Vector3(gameObject.transform.position.x, gameObject.transform.position.y - 0.5f), Quaternion.identity);
    }
}
