/*
 * Runs one enemy as a two-state machine chosen by comportamiento and advanced every frame. State 1
 * alternates short random standby and walking legs within the stage's vertical limits and about 5
 * units of the player. After 5 seconds in state 1, Update switches to state 2. State 2 walks at
 * 3.5 units per second to a spot 2 units beside the player, throws a randomly chosen kick or
 * punch, and after 0.7 seconds returns to state 1. A fall during state 2 sends it back early, with
 * 2 seconds of standby.
 */
using UnityEngine;

public class Suit_Yellow_IA : MonoBehaviour 
{	
	public int comportamiento;
	private float cambiarComportamiento = 0.0f;
	/// <summary>
	/// Wander time before each chase; a fall restarts the count at half, 2.5 of 5 seconds.
	/// </summary>
	private float tiempoCambioComportamiento = 5.0f;
	
	private Animator anim;
	private GameObject player;
	public GameObject controlador;
	
	public bool walk;
	private SpriteRenderer spriteRenderer;
	private ControlNivel cNivel;
	private float siguienteGolpe;
	public  float runSpeed = 2.0f;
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
		// State 2 is entered here rather than inside MaquinaDeEstados, and timeNextAction is
		// zeroed so the attack phase starts from 0.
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
				
				// Each leg lasts 1 to 2 seconds and toggles between standing and walking with a
				// fresh direction.
				if(timeNextAction <= 0.0f)
				{
					anim.ResetTrigger("Fall");
					anim.ResetTrigger("Danno");
					timeNextAction = Random.Range(1f, 2f);
					stanby = !stanby;
					walk = !stanby;
					x = Random.Range(-2f, 2f);
					y = Random.Range(-2f, 2f);
					while (x == y)
					{
						y = Random.Range(-1.5f, 1.5f);
					}
					// Near-zero components get +0.8 so the walk is visible; for example, y = -0.1
					// becomes 0.7.
					if (x>(-0.3f) && x<0.3f)
					{
						x+=0.8f;
					}
					if (y>(-0.3f)&& y<0.3f)
					{
						y+=0.8f;
					}
					if(transform.position.y <= limiteInferiorEscenario && y < 0)
					{
						y = -y;
					}
					if(transform.position.y >= limiteSuperiorEscenario && y > 0)
					{
						y = -y;
					}
					
					
					// Turns back toward the player once the enemy is more than 5 units away
					// horizontally and still moving away.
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
				
				if (!stanby)
				{
					// At a vertical limit while walking, y is zeroed and the leg ends, so the next
					// frame starts standby.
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
					// Position changes only in the idle or walk animator states, so hit and fall
					// animations pin the enemy.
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
				// MoveTowards returns the target exactly when within one step, about 0.07 units
				// per frame at 50 frames per second, and the equality test then ends the approach.
				float velocidad = 3.5f * Time.deltaTime;
				
				if (!punchit)
				{
					Vector3 pos;
					if(player.transform.position.x > transform.position.x)
					{
						pos = Vector3.MoveTowards(transform.position, new Vector3(player.transform.position.x - 2.0f, player.GetComponent<PlayerControl>().ground, 0), velocidad);
						
						if (pos != new Vector3(player.transform.position.x - 2.0f, player.GetComponent<PlayerControl>().ground, 0))
						{
							walk = true;
							// The timer is held at 0 so the attack fires on the first frame of the
							// attack phase.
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
					// Exactly one attack, kick or punch at even odds, on the first frame. After
					// 0.7 seconds wandering resumes with stanby true, so the first leg is a walk.
					if (timeNextAction == 0.0f)
					{
						if (Random.value < 0.5)
						{
							anim.SetTrigger("Kick");
						}
						else
						{
							anim.SetTrigger("Punch");
						}
					}
					timeNextAction += Time.deltaTime;
					if (timeNextAction > 0.7f)
					{
						comportamiento = 1;
						punchit = false;
						timeNextAction = 0.0f;
						cambiarComportamiento = 0.0f;
						stanby = true;
					}	
				}
				// A fall aborts the chase or attack. Two seconds of standby follow, and the next
				// chase comes after 2.5 more seconds of wandering instead of 5.
				if(controlEnemigo.fall)
				{
					comportamiento = 1;
					cambiarComportamiento = tiempoCambioComportamiento/2;
					timeNextAction = 2.0f;
					punchit = false;
					stanby = true;
					Debug.Log("CAYENDO");
				}
				
				break;
		}
		
	}
}
