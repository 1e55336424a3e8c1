using UnityEngine;

/// <summary>
/// The mobile buttons: botonRight is the right-hand button group that the pause hides.
/// </summary>
public class HUD_ControlesMovil : MonoBehaviour {

    public GameObject botonRight;
}
