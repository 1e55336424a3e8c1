/*
 * Drives one enemy through three behaviours selected by comportamiento and run each frame by
 * MaquinaDeEstados. State 0 keeps the enemy in a strike band beside the player, on the side given
 * by direccion, and throws a random kick or punch every 1 to 3 seconds; no code here moves it out
 * of that state. State 1 wanders in random standby and walking legs, and Update moves it to state
 * 2 after 8 seconds. State 2 walks to a spot 2 units beside the player, punches once and returns
 * to state 1 after 1.2 seconds. CompareVector decides whether state 0 is in striking position.
 */
using UnityEngine;

public class Suit_Purple_IA : MonoBehaviour
{	
	private GameObject player;
	private Animator anim;
	public GameObject controlador;
	private SpriteRenderer spriteRenderer;
	private ControlNivel cNivel;
	
	private bool enPosicion; //DISTANCIA PARA DAR UN GOLPE
	public bool walk;
	private float siguienteGolpe;
	public float minTimeDaño = 1.0f;
	public float maxTimeDaño = 3.0f;
	public float runSpeed = 2.0f;
	/// <summary>
	/// Seconds spent out of position in state 0. The enemy starts walking only after this passes
	/// esperaMovimiento, and it resets once the enemy is back in position.
	/// </summary>
	private float movimientopermitido;
	/// <summary>
	/// CompareVector and state 0 place the enemy 1.3 to 1.8 units to the right of the player for 1,
	/// and to the left for 2.
	/// </summary>
	public int direccion; //1 - DERECHA, 2 - IZQUIERDA
	private ControladorEnemigo controlEnemigo;
	private float esperaMovimiento;
	private float x;
	private float y;
	private float timeNextAction = 0.0f;
	private bool stanby = false;
	
	public int comportamiento;
	private bool punchit = false;
	private float cambiarComportamiento = 0.0f;
	
	public float limiteSuperiorEscenario;
	public float limiteInferiorEscenario;
	
	void Start () 
	{
		player = GameObject.FindGameObjectWithTag("Player");
		anim = gameObject.GetComponent<Animator>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		cNivel         = controlador.GetComponent<ControlNivel>();
		siguienteGolpe = Random.Range(minTimeDaño, maxTimeDaño);
		esperaMovimiento = Random.Range(0.4f, 0.8f);
		controlEnemigo = GetComponent<ControladorEnemigo>();
	}
	void Update () 
	{
		MaquinaDeEstados();
		
		if(comportamiento == 1)
		{
			// Only state 1 is timed here, with a fixed 8 seconds; states 0 and 2 are not advanced
			// by Update.
			if(cambiarComportamiento < 8)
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
			//PUNCHEA Y PERSIGUE
			case 0:
				// Attack timer: when it runs out it is redrawn at 1 to 3 seconds, and if the
				// animator is idle a kick or punch is chosen with equal odds. If another animation
				// is playing, that attack is skipped rather than delayed.
				if (siguienteGolpe > 0f)
				{
					siguienteGolpe -= Time.deltaTime;
				}
				else
				{
					siguienteGolpe = Random.Range(minTimeDaño, maxTimeDaño);
					if (anim.GetCurrentAnimatorStateInfo(0).IsName("standing"))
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
				}
				// The band is checked against the player's x and PlayerControl.ground, not the
				// player's transform y.
				enPosicion = CompareVector(this.gameObject.transform.position, new Vector3(player.transform.position.x, player.GetComponent<PlayerControl>().ground, player.transform.position.z), direccion);
				if(!enPosicion)
				{
					// Out of position, the enemy waits esperaMovimiento (0.4 to 0.8 seconds, drawn
					// in Start) before walking, which gives it a short reaction delay.
					movimientopermitido += Time.deltaTime;
					if (movimientopermitido > esperaMovimiento)
					{
						walk = true;
						anim.ResetTrigger("Fall");
						anim.SetBool("Backwards", false);
					}
					else
					{
						walk = false;
					}
				}
				else
				{
					walk = false;
					movimientopermitido = 0f;
				}
				
				if (anim.GetCurrentAnimatorStateInfo(0).IsName("standing")
				|| anim.GetCurrentAnimatorStateInfo(0).IsName("Walk"))
				{
					if (walk)
					{
						// x starts at 0, so inside the horizontal band only the vertical gap is
						// closed.
						x=0;
						if (direccion == 1)
						{
							if ((transform.position.x > player.transform.position.x + 1.8f) || (transform.position.x < player.transform.position.x + 1.3f))
							{
								// Aims at the middle of the band. With the player at x 10 and the
								// enemy at 14, x = 10 - 14 + 1.6 = -2.4, which becomes -1 below.
								x = (player.transform.position.x - transform.position.x) + 1.6f;
							}
						}
						else if (direccion == 2)
						{
							if ((transform.position.x < player.transform.position.x - 1.8f) || (transform.position.x > player.transform.position.x - 1.3f))
							{
								x = (player.transform.position.x - transform.position.x) - 1.6f;
							}
						}
						y = player.GetComponent<PlayerControl>().ground - transform.position.y;
						
						// Horizontal speed is clamped to full runSpeed in either direction.
						// Vertical speed is clamped only beyond 0.5, so a gap of 0.3 moves at 0.3
						// times runSpeed and slows as it nears the 0.15 tolerance.
						if (x>0) {
							x=1;
						}
						else if (x<0)
						{
							x=-1;
						}
						if (y>0.5) {
							y= 1;
						}
						else if(y<-0.5)
						{
							y= -1;
						}
						Vector3 moveDir = (Vector3.right * x + Vector3.up * y) * runSpeed * Time.deltaTime;
						transform.position += moveDir;
					}
				}
				break;
				
				
				
				
			//DEAMBULA Y PERSIGUE, CON SUS BACKSTEPS Y STANBYS
			case 1:
				// Starts a new leg of 1 to 3 seconds. It toggles between standby and walking,
				// draws a direction, lifts near-zero components by 0.8, and turns back from the
				// stage limits or from more than 5 units beyond the player.
				if(timeNextAction <= 0.0f)
				{
					anim.ResetTrigger("Fall");
					anim.ResetTrigger("Danno");
					timeNextAction = Random.Range(1f, 3f);
					stanby = !stanby;
					walk = !stanby;
					x = Random.Range(-2f, 2f);
					y = Random.Range(-2f, 2f);
					while (x == y)
					{
						y = Random.Range(-1.5f, 1.5f);
					}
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
					// Hitting a vertical limit while walking zeroes y, clears walk and ends the
					// leg, so the next frame begins standby.
					if(transform.position.y <= limiteInferiorEscenario && y < 0)
					{
						y = 0;
						timeNextAction = 0;
						walk = false;
					}
					if(transform.position.y >= limiteSuperiorEscenario && y > 0)
					{
						y = 0;
						timeNextAction = 0;
						walk = false;
					}
					// Backwards marks a leg that moves away from the player.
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
					// Only the idle and walking animator states let the position change, so hit
					// and fall animations stay in place.
					if (anim.GetCurrentAnimatorStateInfo(0).IsName("standing")
					|| anim.GetCurrentAnimatorStateInfo(0).IsName("Walk")
					|| anim.GetCurrentAnimatorStateInfo(0).IsName("WalkB"))
					{
						transform.position += moveDir;
						Debug.Log("Walking");
					}
				}
				break;
			//CAZA EL JUGADOR Y LO ATACA
			case 2:
				// Chase at 4 units per second toward a point 2 units beside the player.
				// MoveTowards lands exactly on the target when within one step, so the equality
				// test ends the approach.
				float velocidad = 4.0f * Time.deltaTime;
				
				if (!punchit)
				{
					Vector3 pos;
					if(player.transform.position.x > transform.position.x)
					{
						pos = Vector3.MoveTowards(transform.position, new Vector3(player.transform.position.x - 2.0f, player.GetComponent<PlayerControl>().ground, 0), velocidad);
						if (pos != new Vector3(player.transform.position.x - 2.0f, player.GetComponent<PlayerControl>().ground, 0))
						{
							walk = true;
							// Keeps the punch timer at 0 during the approach, so the trigger fires
							// on the first frame of the punch phase.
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
					// One Punch trigger, then 1.2 seconds of waiting before wandering resumes.
					// stanby true makes the first new leg a walk, and cambiarComportamiento
					// restarts the 8 second count.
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
				
				break;
		}
		
	}
	/// <summary>
	/// Returns true when Enemigo lies 1.3 to 1.8 units right of Player (direccion 1) or left of it
	/// (direccion 2), and within 0.15 in y; any other direccion gives false. With Player x 10 and
	/// direccion 1, Enemigo x 11.5 at equal y passes and x 11.9 fails.
	/// </summary>
	bool CompareVector(Vector3 Enemigo, Vector3 Player, int direccion)
	{
		switch (direccion)
		{
		case (1):
			if ((Enemigo.x > Player.x + 1.8f) || (Enemigo.x < Player.x + 1.3f))
			{
				return false;
			}
			if ((Enemigo.y > Player.y + 0.15f) || (Enemigo.y < Player.y -0.15f))
			{
				return false;
			}
			return true;
			
			
		case (2):
			if ((Enemigo.x < Player.x -1.8f) || (Enemigo.x > Player.x - 1.3f))
			{
				return false;
			}
			if ((Enemigo.y > Player.y + 0.15f) || (Enemigo.y < Player.y -0.15f))
			{
				return false;
			}
			return true;
			
		}
		return false;
	}
}
