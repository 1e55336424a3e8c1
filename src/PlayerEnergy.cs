using UnityEngine;

public class PlayerEnergy : MonoBehaviour
{

    public float Originalenergy;
    public GameObject player;

    private SpriteRenderer energyBar;
    private Vector3 energyScale;
    private PlayerControl playerControl;
    private Animator anim;
    private float energy;
    // Use this for initialization
    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        Originalenergy = player.GetComponent<PlayerControl>().Originalenergy;
        energyBar = GameObject.Find("EnergyBar").GetComponent<SpriteRenderer>();
        // Overwritten by Update every frame.
        energy = player.GetComponent<PlayerControl>().energy * Originalenergy / 100;
        energyScale = energyBar.transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        // Converts energy to a percent, then to its distance from full. For example, 50 of 200
        // gives 25%, then -75, and the bar shows 0.25 of its height.
        energy = player.GetComponent<PlayerControl>().energy * 100 / Originalenergy;
        energy = energy - 100;
        UpdateHealthBar();

    }

    public void UpdateHealthBar()
    {
        // The height is 100 less the distance from full, so the bar is empty at zero charge and
        // full at full charge.
        energyBar.transform.localScale = new Vector3(1, energyScale.y * (100 - Mathf.Abs(energy)) * 0.01f, 1);
    }

}
