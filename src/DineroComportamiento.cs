/*
 * Spawns a collectable coin that pays DineroASumar to the player and plays CoinFX when touched at
 * a matching ground height. Each frame it re-layers its sprite against the player's ground height
 * and destroys itself after about 12 seconds.
 */
using UnityEngine;

public class DineroComportamiento : MonoBehaviour {

	private SpriteRenderer spriteRenderer;
	private GameObject player;
	private float playerGround;
	private float ground;

	private float subplayerGround;
	private float subground; 

	private int render;

	private float destructionCount = 0.0f;

	private GameObject LevelContrl;
	public int DineroASumar;
	public GameObject CoinFX;

	void Start () 
	{
		player = GameObject.FindGameObjectWithTag("Player");
		LevelContrl = GameObject.FindGameObjectWithTag("LevelController");
		// Parenting to the level controller makes the coin's transform follow that object.
		gameObject.transform.parent = LevelContrl.transform;
		spriteRenderer = GetComponent<SpriteRenderer>();
		playerGround = player.GetComponent<PlayerControl>().ground;
		// The coin's ground is fixed at its spawn y, so GetSortingOrder always compares against
		// that height.
		ground = gameObject.transform.position.y;
		destructionCount += Time.deltaTime;
		if(destructionCount > 12.0f){
			Destroy(gameObject);
		}
	}

	void Update () 
	{
		playerGround = player.GetComponent<PlayerControl>().ground;


		spriteRenderer.sortingOrder = GetSortingOrder();
		destructionCount += Time.deltaTime;
		if(destructionCount > 12.0f){
			Destroy(gameObject);
		}
	}

	void OnTriggerStay2D(Collider2D golpe)
	{
		if(golpe.CompareTag("Player")){
			// Pickup needs the player's ground within 0.5 of the coin's current y on either side,
			// so overlapping from a different depth row is ignored.
			if(player.GetComponent<PlayerControl>().ground + 0.5f > gameObject.transform.position.y){
				if(player.GetComponent<PlayerControl>().ground - 0.5f < gameObject.transform.position.y){
					player.GetComponent<PlayerControl>().SumarDinero(DineroASumar);
					Instantiate(CoinFX, transform.position, Quaternion.identity);
					Destroy(gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Walks from the coin's ground toward the player's ground in 0.15 steps, counting up when the
	/// player is higher and down otherwise. Example: ground 1.0 and player 1.4 pass 1.15, 1.30 and
	/// 1.45, giving order 3.
	/// </summary>
	int GetSortingOrder ()
	{
		render = 0;
		subground = ground;
		subplayerGround = playerGround;
		if(playerGround > ground){
			while(subplayerGround > subground){
				subground += 0.15f;
				render++;
			}

		}else{
			while(subplayerGround < subground){
				subground -= 0.15f;
				render--;
			}
		}
		return render;
	}

}
