/*
 * Spawns as a projectile that turns to face the player and fixes a straight heading toward where
 * the player stood at that moment. It flies along that heading for three seconds, or explodes on
 * touching a player who is on the same ground lane.
 */
using UnityEngine;

public class BulletTruckControl : MonoBehaviour {

	public float ground;
	public GameObject explosion;

	GameObject player;
	float contadorDes;
	Vector3 movementVector;
	public float runSpeed = 5f;
	int Veldireccion = 3;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player");
		// The lane is copied once here, so hits are checked against the player's lane at spawn,
		// not their current one.
		ground = player.GetComponent<PlayerMotorcycleControl> ().ground;
		if (player.transform.position.x > this.transform.position.x) {

			if (this.transform.localScale.x < 0f) {
				Vector3 theScale = this.transform.localScale;
				theScale.x *= -1;
				this.transform.localScale = theScale;
			}
		}

		if (player.transform.position.x < this.transform.position.x) {

			if (this.transform.localScale.x > 0f) {
				Vector3 theScale = this.transform.localScale;
				theScale.x *= -1;
				this.transform.localScale = theScale;
				Veldireccion = -Veldireccion;
			}
		}

		var lookRotation = Quaternion.LookRotation (player.transform.position - transform.position, transform.TransformDirection (Vector3.up));
		// Only the z and w parts of the look rotation are kept, so the bullet turns only about the
		// z axis of the 2D view.
		transform.rotation = new Quaternion (0, 0, lookRotation.z, lookRotation.w);

		// The heading is fixed here, so the bullet does not follow the player afterwards.
		movementVector = (player.transform.position - this.transform.position).normalized;

	}

	// Update is called once per frame
	void Update () {
		transform.position += movementVector * runSpeed * Time.deltaTime;

		contadorDes = contadorDes + Time.deltaTime;

		if (contadorDes>3f)
			Destroy (gameObject);
	}

	void OnTriggerEnter2D(Collider2D golpe){

		if (golpe.CompareTag ("Player")&& golpe.GetComponent<PlayerMotorcycleControl>().ground == ground) {
			GameObject newExplosion = Instantiate (explosion, gameObject.transform.position, Quaternion.identity);
			newExplosion.transform.parent = GameObject.FindGameObjectWithTag ("LevelController").transform;
			Destroy (gameObject);
		}
	}
}
