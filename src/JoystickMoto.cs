using UnityEngine;

/// <summary>
/// The motorcycle level's stick: steers only while the rider's PlayerMotorcycleControl is enabled;
/// once it is not (level won), the stick gives no movement and is hidden.
/// </summary>
public class JoystickMoto : Joystick {

    private GameObject player;

    public void FindPlayer()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    protected override void Update()
    {
        if (player.GetComponent<PlayerMotorcycleControl>().enabled)
        {
            base.Update();
        }
        else
        {
            movimiento = Vector2.zero;
            GetComponent<GUITexture>().enabled = false;
        }
    }
}
