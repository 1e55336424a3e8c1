using UnityEngine;

/// <summary>
/// On-screen stick drawn by a GUITexture: a touch on its pixelInset area sets movimiento to the
/// offset from the area's centre over half its size, each axis within -1..1; no touch gives zero.
/// </summary>
public class Joystick : MonoBehaviour {

    public Vector2 movimiento;

    protected virtual void Update()
    {
        GUITexture area = GetComponent<GUITexture>();
        movimiento = Vector2.zero;
        for (int i = 0; i < Input.touchCount; i++)
        {
            Vector2 toque = Input.touches[i].position;
            if (area.HitTest(toque))
            {
                Rect r = area.pixelInset;
                movimiento.x = Mathf.Clamp((toque.x - r.x - r.width / 2) / (r.width / 2), -1, 1);
                movimiento.y = Mathf.Clamp((toque.y - r.y - r.height / 2) / (r.height / 2), -1, 1);
            }
        }
    }
}
