/*
 * Counts punch and kick hits from a player standing in a nearby lane, playing a sound and flashing
 * a damage material on each one. Each time the count reaches its threshold, it spawns a random
 * item. Destructible objects also play a destroy animation and spawn items in place. Other objects
 * spawn items offset to the side and switch off their collider once enough items are out. Once
 * Startdestruct is called, the sprite blinks and the object removes itself, and every frame its
 * sorting order is set from the lane gap to the player.
 */
using UnityEngine;

public class ItemGenerator : MonoBehaviour {

	public bool isdesructible;
	public int golpesAGenerar;
	public int itemsAGenerar;
	public GameObject[] itemsParaGenerar;
	public Material Original;
	public Material Damage;
	public GameObject Sound;
	public GameObject SoundDestroy;

	bool damageGenerator;
	float damageCount;
	GameObject player;
	int golpes;
	Animator anim;
	int itemsGenerados;
	bool destructionStarted;
	float contadorDestruccion;
	SpriteRenderer renderer;
	int framesParpadear;
	float playerGround;
	float ground;
	float subplayerGround;
	float subground;
	int render;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player");
		if (isdesructible == true) {
			anim = gameObject.GetComponent<Animator>();
		}

		renderer = gameObject.GetComponent<SpriteRenderer> ();
		playerGround = player.GetComponent<PlayerControl> ().ground;
		// The object's own lane is fixed at start and compared each frame with the player's lane
		// to set the sorting order.
		ground = gameObject.transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {
		playerGround = player.GetComponent<PlayerControl> ().ground;
		renderer.sortingOrder = GetSortingOrder ();

		// Toggling visibility every 6 frames makes the sprite blink, and the object is destroyed
		// after 2.5 seconds.
		if (destructionStarted == true) {
			contadorDestruccion += Time.deltaTime;
			framesParpadear++;
			if (framesParpadear == 6) {
				renderer.enabled = !renderer.enabled;
				framesParpadear = 0;
			}
			if (contadorDestruccion > 2.5f) {
				Destroy (gameObject);
			}
		}

		// A damageCount above zero means a flash is running, and Original comes back after about
		// 0.04 seconds.
		if (damageCount > 0) {
			damageCount += Time.deltaTime;
			if (damageCount > 0.04f) {
				damageCount = 0f;
				renderer.material = Original;
			}
		}

		if (damageGenerator) {
			damageGenerator = false;
			renderer.material = Damage;
			damageCount += Time.deltaTime;
		}
	}

	void OnTriggerEnter2D(Collider2D golpe){

		// A hit only counts when the object's y lies strictly between the player's ground minus
		// 0.25 and plus 0.5.
		if ((player.GetComponent<PlayerControl> ().ground+0.5f) > (this.transform.position.y)) {
			if ((player.GetComponent<PlayerControl> ().ground-0.25f) < (this.transform.position.y)) {
				if (golpe.CompareTag ("Punch") || golpe.CompareTag ("Kick")) {
					Instantiate (Sound,this.transform.position,Quaternion.identity);
					golpes++;
					damageGenerator = true;
					if (golpes == golpesAGenerar) {

						if (isdesructible == true) {
							anim.SetTrigger ("Destroy");
							Instantiate (SoundDestroy, this.transform.position, Quaternion.identity);
						}
						int itemscogido = Random.Range (0, itemsParaGenerar.Length);

						if (isdesructible == false) {
							Instantiate (itemsParaGenerar [itemscogido], new Vector3 (this.transform.position.x + 2.2f, this.transform.position.y + 0.5f, 0), Quaternion.identity);
						} else {

							Instantiate (itemsParaGenerar [itemscogido], this.transform.position, Quaternion.identity);
						}

						itemsGenerados++;
						if (itemsGenerados >= itemsAGenerar) {
							if (isdesructible == false) {
								gameObject.GetComponent<BoxCollider2D> ().enabled = false;
							}
						} else {
							// Each further item needs 3 more hits than the last: with a threshold
							// of 3, the next item needs 6 new hits.
							golpesAGenerar = golpesAGenerar + 3;
							golpes = 0;
						}
					}
				}
			}
		}
	}

	int GetSortingOrder(){
		render = 0;
		subground = ground;
		subplayerGround = playerGround;

		if (playerGround > ground)
		{
			// Counts the 0.15 steps between the two lanes. For example, ground 1.0 and player 1.4
			// gives 3, while a lower player gives a negative count.
			while (subplayerGround > subground)
			{
				subground += 0.15f;
				render++;
			}
		}
		else
		{
			while (subplayerGround < subground)
			{
				subground -= 0.15f;
				render--;
			}
		}
		return render;
	}

	public void Startdestruct(){
		destructionStarted = true;
	}

	public bool GolpeValido(){
		bool valid = false;
		if ((player.GetComponent<PlayerControl> ().ground + 0.5f) > (this.transform.position.y)) {
			if ((player.GetComponent<PlayerControl> ().ground - 0.25f) < (this.transform.position.y)) {
				valid = true;
			}
		}
		return valid;
	}
}
