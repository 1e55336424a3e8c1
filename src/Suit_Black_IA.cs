/*
 * Runs one enemy as a two-state machine chosen by comportamiento and advanced once per frame.
 * State 1 alternates random standby and walking legs that stay inside the stage's vertical limits
 * and within about 5 units of the player. Update counts the time spent in state 1 and switches to
 * state 2 after 8 seconds. State 2 walks to a spot 2 units beside the player, fires one Punch
 * trigger and returns to state 1 after 1.2 seconds. A fall (controlEnemigo.fall) during state 2
 * sends it back to state 1 early.
 */
using UnityEngine;

public class Suit_Black_IA : MonoBehaviour 
{	
	public int comportamiento;
	private float cambiarComportamiento = 0.0f;
	/// <summary>
	/// Seconds of state 1 before Update switches to the chase; a fall restarts the count at half of
	/// this, 4 of 8.
	/// </summary>
	private float tiempoCambioComportamiento = 8.0f;
	
	private Animator anim;
	private GameObject player;
	public GameObject controlador;
	
	public bool walk;
	private SpriteRenderer spriteRenderer;
	private ControlNivel cNivel;
	private float siguienteGolpe;
	public float runSpeed = 2.0f;
	private float esperaMovimiento;
	public float minTimeDaño = 1.0f;
	public float maxTimeDaño = 3.0f;
	public float limiteSuperiorEscenario;
	public float limiteInferiorEscenario;
	
	private float timeNextAction = 0.0f;
	private bool stanby = false;
	private bool punchit = false;
	private float x;
	private float y;
	private ControladorEnemigo controlEnemigo;
	
	
	void Start () 
	{
		player       = GameObject.FindGameObjectWithTag("Player");
		anim         = gameObject.GetComponent<Animator>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		cNivel         = controlador.GetComponent<ControlNivel>();
		siguienteGolpe = Random.Range(minTimeDaño, maxTimeDaño);
		esperaMovimiento = Random.Range(0.4f, 0.8f);
		controlEnemigo = GetComponent<ControladorEnemigo>();
	}
	void Update () 
	{
		// The state machine runs before the timer check, so a switch to state 2 takes effect next
		// frame; timeNextAction is zeroed so the punch phase starts from 0.
		MaquinaDeEstados();
		
		if(comportamiento == 1)
		{
			if(cambiarComportamiento < tiempoCambioComportamiento)
			{
				cambiarComportamiento += Time.deltaTime;
			}
			else
			{
				comportamiento = 2;		
				timeNextAction = 0.0f;
			}
		}

		if(controlEnemigo.fall)
		{
			walk = false;
		}
		

		anim.SetBool("Walk", walk);
	}
	void MaquinaDeEstados ()
	{
		switch (comportamiento)
		{
			//Randomiza
			case 1:

				// A new leg begins when the timer runs out: it flips between standing still and
				// walking, lasts 2 to 4 seconds and gets a fresh random direction.
				if(timeNextAction <= 0.0f)
				{
					anim.ResetTrigger("Fall");
					anim.ResetTrigger("Danno");
					timeNextAction = Random.Range(2f, 4f);
					stanby = !stanby;
					walk = !stanby;
					x = Random.Range(-2f, 2f);
					y = Random.Range(-2f, 2f);
					while (x == y)
					{
						y = Random.Range(-1.5f, 1.5f);
					}
					// Small components are pushed away from zero so the leg visibly moves: x = 0.1
					// becomes 0.9, and x = -0.2 becomes 0.6.
					if (x>(-0.3f) && x<0.3f)
					{
						x+=0.8f;
					}
					if (y>(-0.3f)&& y<0.3f)
					{
						y+=0.8f;
					}
					// Reverses a vertical direction that would carry the enemy further past the
					// lower or upper stage limit.
					if(transform.position.y <= limiteInferiorEscenario && y < 0)
					{
						y = -y;
					}
					if(transform.position.y >= limiteSuperiorEscenario && y > 0)
					{
						y = -y;
					}
					
					
					// Turns the leg back toward the player when the enemy is already more than 5
					// units to its left or right and heading further away.
					if(transform.position.x < player.transform.position.x - 5 &&  x < 0)
					{
						x = -x;
					}
					if(transform.position.x > player.transform.position.x + 5 &&  x > 0)
					{
						x = -x;
					}
				}
				timeNextAction-= Time.deltaTime;		
				
				// While walking, reaching a vertical limit zeroes y and ends the leg, so the next
				// frame starts a standby leg.
				if (!stanby)
				{
					if(transform.position.y <= limiteInferiorEscenario && y < 0)
					{
						y = 0;
						timeNextAction = 0;
					}
					if(transform.position.y >= limiteSuperiorEscenario && y > 0)
					{
						y = 0;
						timeNextAction = 0;
					}
					// Backwards is set when the leg moves away from the player.
					if (x<0)
					{
						if(player.transform.position.x > transform.position.x)
						{
							anim.SetBool("Backwards", true);
						}
						else
						{
							anim.SetBool("Backwards", false);
						}
					}
					if (x>0)
					{
						if(player.transform.position.x < transform.position.x)
						{
							anim.SetBool("Backwards", true);
						}
						else
						{
							anim.SetBool("Backwards", false);
						}
					}
					Vector3 moveDir = (Vector3.right * x + Vector3.up * y) * runSpeed * Time.deltaTime;
					// Position changes only in the idle and walk animator states, so hit and fall
					// animations hold the enemy in place.
					if (anim.GetCurrentAnimatorStateInfo(0).IsName("standing")
					|| anim.GetCurrentAnimatorStateInfo(0).IsName("Walk")
					|| anim.GetCurrentAnimatorStateInfo(0).IsName("WalkB"))
					{
						transform.position += moveDir;
					}
				}
				break;
			//Persigue y caza
			case 2:
				// Chase speed is 5 units per second. MoveTowards returns the target exactly once
				// it is within one step, and the equality test below relies on that.
				float velocidad = 5.0f * Time.deltaTime;
				
				if (!punchit)
				{
					Vector3 pos;
					if(player.transform.position.x > transform.position.x)
					{
						// Targets a point 2 units on the near side of the player, at
						// PlayerControl.ground height and z 0.
						pos = Vector3.MoveTowards(transform.position, new Vector3(player.transform.position.x - 2.0f, player.GetComponent<PlayerControl>().ground, 0), velocidad);
						if (pos != new Vector3(player.transform.position.x - 2.0f, player.GetComponent<PlayerControl>().ground, 0))
						{
							walk = true;
							// Holding timeNextAction at 0 while approaching makes the punch branch
							// fire its trigger on its first frame.
							timeNextAction = 0.0f;
							anim.SetBool("Backwards", false);
						}
						else
						{
							walk = false;
							punchit = true;	
						}
						if(anim.GetCurrentAnimatorStateInfo(0).IsName("standing")
						|| anim.GetCurrentAnimatorStateInfo(0).IsName("Walk"))
						{
							transform.position = pos;
						}
					}
					else
					{
						pos = Vector3.MoveTowards(transform.position, new Vector3(player.transform.position.x + 2.0f, player.GetComponent<PlayerControl>().ground, 0), velocidad);

						if (pos != new Vector3(player.transform.position.x + 2.0f, player.GetComponent<PlayerControl>().ground, 0))
						{
							walk = true;
							timeNextAction = 0.0f;
							anim.SetBool("Backwards", false);
						}
						else
						{
							walk = false;
							punchit = true;
						}
						if(anim.GetCurrentAnimatorStateInfo(0).IsName("standing")
						|| anim.GetCurrentAnimatorStateInfo(0).IsName("Walk"))
						{
							transform.position = pos;
						}
					}
				}

				else
				{
					// The trigger fires only while the timer is still exactly 0. After 1.2 seconds
					// wandering resumes with stanby true and timeNextAction 0, so the next frame
					// toggles into a walking leg.
					if (timeNextAction == 0.0f)
					{
						anim.SetTrigger("Punch");
					}
					timeNextAction += Time.deltaTime;
					if (timeNextAction > 1.2f)
					{
						comportamiento = 1;
						punchit = false;
						timeNextAction = 0.0f;
						cambiarComportamiento = 0.0f;
						stanby = true;
					}	
				}
				// A fall cancels the chase or punch. Wandering resumes with 2 seconds of standby,
				// and with cambiarComportamiento at 4 of 8 the next chase comes 4 seconds sooner.
				if(controlEnemigo.fall)
				{
					comportamiento = 1;
					cambiarComportamiento = tiempoCambioComportamiento/2;
					timeNextAction = 2.0f;
					punchit = false;
					stanby = true;
				}
				
				break;
		}
		
	}
}
