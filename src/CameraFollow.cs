using UnityEngine;

/// <summary>
/// Follows the player's x, keeping the camera within minXAndY and maxXAndY.
/// </summary>
public class CameraFollow : MonoBehaviour {

    public Vector2 minXAndY;
    public Vector2 maxXAndY;

    private Transform player;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void LateUpdate()
    {
        float x = Mathf.Clamp(player.position.x, minXAndY.x, maxXAndY.x);
        float y = Mathf.Clamp(transform.position.y, minXAndY.y, maxXAndY.y);
        transform.position = new Vector3(x, y, transform.position.z);
    }
}
