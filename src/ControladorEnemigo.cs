/*
 * Controls one brawler enemy. Start reads the difficulty and the damage modifiers from the
 * GameController, scales health (halved at difficulty 0, doubled at 2) and links to the
 * ControlNivel given in controlador. OnTriggerEnter2D and GolpeCabeza turn player hits into punch
 * or kick flags. FixedUpdate then uses those flags to apply damage and, depending on the player's
 * animator state, an upper, slam or round kick. Movement is done by hand on the transform using a
 * vertical factor j and a horizontal factor h, which are rescaled each step, with landing detected
 * against the recorded ground height. Once dead and started by iniciarMuerte, the enemy blinks,
 * reports to MuerteEnemigo, drops a random coin and destroys itself.
 */
using UnityEngine;

public class ControladorEnemigo : MonoBehaviour {
	[HideInInspector]
	public bool facingRight = true;
	public float maxSpeed = 4f;
	public float jumpForce = 1f;
	public float decreaseJump = 0.95f;
	/// <summary>
	/// Vertical threshold: once j falls inside plus or minus this value, the rise becomes a fall
	/// and jumpEnd arms the landing check.
	/// </summary>
	public float limiteSuperiorSalto = 0.3f;
	/// <summary>
	/// Seconds the enemy and the player freeze after an air hit that is not a slam.
	/// </summary>
	public float timeStop = 0.2f;
	public float incrementoAtaque = 0.5f;
	public float vida = 100f;
	/// <summary>
	/// Y position updated every step while on the ground; a jump ends when the enemy comes back
	/// within 0.20 of it.
	/// </summary>
	public float ground;
	public GameObject controlador;
	public int numeroEnemigo;
	public int NumeroEnEscenario;
	public int numeroEnArreglo;

	public bool fall = false;
	public bool jump = false;
    private bool jumpEnd = false;
	private Animator anim;
	private Animator animPlayer;
	private GameObject player;
	private SpriteRenderer spriteRenderer;
	public GameObject FallDust;

	public GameObject[] Monedas;

    public GameObject FallSound;

	private ControlNivel cNivel;
	private bool fly = false;
	
	/// <summary>
	/// j is the vertical and h the horizontal factor, multiplied by maxSpeed or by 2.5, then by
	/// deltaTime, before moving.
	/// </summary>
	private float j = 0;
	private float h = 0; 

	private float pausa;
	private bool punch;
	private bool kick;
	private bool movementattack = true;
	private float timeDecrease;
	/// <summary>
	/// Grows by incrementoAtaque after each air-hit freeze, so juggled enemies are pushed further
	/// back; it resets on the ground.
	/// </summary>
	private float backEnemy;
	private bool death;
	/// <summary>
	/// Random 0.5 to 3 s the enemy lies in Fall before getting up; contadorLevantar times it.
	/// </summary>
	private float rangoLevantar;
	private float contadorLevantar;
	private bool onGround;
	/// <summary>
	/// 0 until iniciarMuerte sets it to 1. The blink block then raises it every 6 steps and removes
	/// the enemy once it passes 10.
	/// </summary>
	private int contadorMuerte;
	private int contadorDesaparecer;

	private bool slaming;
	private bool launch;

	private Camera camera;

	private bool rebotar = false;

    private GameObject TotalControl;

    int dificultad;

    int punchModifier;
    int kickModifier;
    int superPowerModifier;
	// Use this for initialization
	void Start () 
	{
        TotalControl = GameObject.FindGameObjectWithTag("TotalController");

        dificultad = TotalControl.GetComponent<GameController>().Dificultad;

        punchModifier = TotalControl.GetComponent<GameController>().ReturnpunchModifier();
        kickModifier = TotalControl.GetComponent<GameController>().ReturnkickModifier();
        superPowerModifier = TotalControl.GetComponent<GameController>().ReturnsuperPowerModifier();

        // A stored difficulty outside 0 to 2 is treated as 1 and reset in the GameController.
        if(dificultad < 0 || dificultad > 2)
        {
            dificultad = 1;
            TotalControl.GetComponent<GameController>().ResetDificulty();
        }


        // For example, the default 100 health becomes 50 at difficulty 0 and 200 at difficulty 2.
        if (dificultad == 0)
        {
            vida = vida / 2;
        }
        else if (dificultad == 2)
        {
            vida = vida * 2;
        }

		player = GameObject.FindGameObjectWithTag("Player");
		animPlayer = player.GetComponent<Animator>();

		spriteRenderer = GetComponent<SpriteRenderer>();
		// controlador must be set before Start; ControlNivel assigns it when it respawns an enemy.
		cNivel = controlador.GetComponent<ControlNivel>();

		camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        gameObject.transform.parent = GameObject.FindGameObjectWithTag("LevelController").transform;
	}

	void FixedUpdate()
	{
		if(punch || kick)
		{
            // ReducirVida reads punch and kick to pick the multiplier, so both flags must be
            // cleared only after this call. For example, a kick with kickModifier 3 deals 9 × 1.5
            // = 13.5.
            ReducirVida(9); // Reducir vida en {Cantidad de daño}
			
			punch = false;
			kick = false;

			if(animPlayer.GetCurrentAnimatorStateInfo(0).IsName("RoundKick") || animPlayer.GetCurrentAnimatorStateInfo(0).IsName("RoundKick 0"))
			{
				  //Apenas el enemigo sufre del Round Kick, este es mandado hacia arribe y hacia atrás con el triple de velocidad.
				launch = false;
				fall = true;
				onGround = true;
				// With fall and onGround set, this feeds the knockback arc further down, with j
				// decaying by 0.8 per step from 4.
				j = 4f;
			}

			if(!jump)
			{
				if(animPlayer.GetCurrentAnimatorStateInfo(0).IsName("Uper") || animPlayer.GetCurrentAnimatorStateInfo(0).IsName("Uper 0"))
				{
					jump = true;
					// An upper starts a jump at jumpForce, which the jump block then decays.
					j = jumpForce;
				}
			}
			else
			{
				if(animPlayer.GetCurrentAnimatorStateInfo(0).IsName("Slam") || animPlayer.GetCurrentAnimatorStateInfo(0).IsName("Slam 0"))
				{
					player.GetComponent<PlayerControl>().resetearCaida();
					// A slam multiplies the current push by 8 and drives straight down at j = -5.
					h = h * 8;
					j = -5f;
					Debug.Log("H = " + h + " J = " + j);
					slaming = true;
					if(vida > 0)
						anim.SetTrigger("Fall");
				}
				
				// The first non-slam air hit freezes both fighters for timeStop; the jump block
				// counts it down.
				if(movementattack && !slaming)
				{
					movementattack = false;
					timeDecrease = timeStop;
					player.GetComponent<PlayerControl>().StopMovement = true;
				}
			}
		}

		if(!death)
		{
			// The enemy turns toward the player only when it is not lying in Fall, so a
			// knocked-down sprite keeps its facing.
			if(!anim.GetCurrentAnimatorStateInfo(0).IsName("Fall"))
			{
			// Aquí se manipulará la dirección del sprite no importando la posición del player con respecto a si mismo.
				if(player.transform.position.x > transform.position.x)
				{
					if(transform.localScale.x < 0)
					{
						Vector3 theScale = transform.localScale;
						theScale.x *= -1;
						transform.localScale = theScale;
					}
				}
				
				if(player.transform.position.x < transform.position.x)
				{
					if(transform.localScale.x > 0)
					{
						Vector3 theScale = transform.localScale;
						theScale.x *= -1;
						transform.localScale = theScale;
					}
				}
			}
		}


		// Each 6 steps toggles the sprite and raises contadorMuerte. From 1 it passes 10 after ten
		// toggles, that is 60 fixed steps.
		if(contadorMuerte > 0 && (death || anim.GetCurrentAnimatorStateInfo(0).IsName("Fall")))
		{
			contadorDesaparecer ++;
			if(contadorDesaparecer == 6)
			{
				contadorDesaparecer = 0;
				spriteRenderer.enabled = !spriteRenderer.enabled; 
				contadorMuerte ++;	
			}
			
			if(contadorMuerte > 10)
			{
                cNivel.MuerteEnemigo(numeroEnemigo,numeroEnArreglo,NumeroEnEscenario);
                // Random.Range with ints excludes the max, so any coin index can be chosen;
                // Monedas needs at least one entry.
                int rand = Random.Range(0,Monedas.Length);
                Instantiate(Monedas[rand] ,gameObject.transform.position, Quaternion.identity);
				Destroy(gameObject);
			}
		}


		if(jump)
		{
			if(movementattack)
			{
				if(!slaming)
				{
					float incrementoJ = 0f;
				
					// Worked example with jumpForce 1 and decreaseJump 0.95: j goes 1, 0.95,
					// 0.9025 and so on while above 0.3. Once inside ±0.3 it snaps to -0.3 and is
					// then scaled by 0.97/0.95 (about 1.021) each step, so the fall speeds up.
					if(j > limiteSuperiorSalto )
					{
						incrementoJ = decreaseJump;
					}
					if(j < limiteSuperiorSalto && j > -limiteSuperiorSalto)
					{
						j = -limiteSuperiorSalto;
						jumpEnd = true;
					}
					
					if(j <= limiteSuperiorSalto)
					{
						incrementoJ = 0.97f / decreaseJump;
					}
					
					j = j * incrementoJ;
				}

				// A slam keeps the push it set (8 times the last one) until the enemy lands.
				if(!slaming && transform.localScale.x < 0)
				{
					h = 0.1f + backEnemy;
				}
				else if(!slaming)
				{
					h = -0.1f + -backEnemy;
				}
				Vector3 movement = ((Vector3.right * (h)) + (Vector3.up * (j))) * maxSpeed * Time.deltaTime;
				transform.position += movement;
			}
			else
			{
				// When the freeze ends, the player moves and falls again, the push grows, and j
				// snaps to the threshold with its sign kept, so the arc resumes near its top.
				timeDecrease -= Time.deltaTime;
				if(timeDecrease <= 0)
				{
					movementattack = true;
					player.GetComponent<PlayerControl>().StopMovement = false;
					player.GetComponent<PlayerControl>().ControlCaida();
					backEnemy += incrementoAtaque;

					if(!slaming)
					{
						if(j > 0)
						{
							j = limiteSuperiorSalto;
						}
						else
						{
							j = -limiteSuperiorSalto;
						}
					}
				}
			}
		}
		else
		{
			ground = transform.position.y;
			backEnemy = 0;
			jumpEnd = false;

			// Health at or below 0 means death: ReducirVida clamps at 0, the special attack does not.
			if(vida <= 0 && !death)
			{
				death = true;
				anim.SetBool("Death", true);
				onGround = true;
				j = 2f;
                GetComponent<AudioSource>().Play();
			}
		}
		
		//Enemigo toca el suelo
		if(jumpEnd == true)
		{

			// The 0.20 tolerance applies only after jumpEnd is set, so the rising part of a jump
			// never counts as a landing.
			if( (ground + 0.20 >= transform.position.y))
			{
				onGround = false;
				jump = false;
				slaming = false;
				rebotar = false;
				launch = false;
				fall = false;

				// Landing with no health starts death with a fall sound; otherwise it plays the
				// knockdown.
				if(vida <= 0 && !death)
				{
					death = true;
					anim.SetBool("Death", true);
                    Instantiate(FallSound, transform.position, Quaternion.identity);
					GetComponent<AudioSource>().Play();
				}
				else
				{
					anim.SetTrigger("Fall");
				}
			}
		}


		if(launch)
		{
			if(!rebotar)
			{
				anim.SetBool("Throw", true);
				Vector3 posicionPantallas = camera.WorldToScreenPoint(gameObject.transform.position);
				if(posicionPantallas.x <= (camera.pixelWidth * 0.05))
				{				
					rebotar = true;
					j = 3f;
					onGround = true;
					anim.SetBool("Throw", false);
				}
				
				if(posicionPantallas.x >= camera.pixelWidth - (camera.pixelWidth * 0.05))
				{
					rebotar = true;
					j = 3f;
					onGround = true;
					anim.SetBool("Throw", false);
				}
				
				if(transform.position.x > player.transform.position.x)
				{
					Vector3 movement = ((Vector3.right * (10)) + (Vector3.up * (0))) * maxSpeed * Time.deltaTime;
					transform.position += movement;
				
				}
				else 
				{
					Vector3 movement = ((Vector3.right * (-10)) + (Vector3.up * (0))) * maxSpeed * Time.deltaTime;
					transform.position += movement;
				
				}
			}
			else
			{
				jump = true;
				float incrementoJ = 0f;
				if(j > limiteSuperiorSalto )
				{
					incrementoJ = 0.8f;
				}
				if(j < limiteSuperiorSalto && j > -limiteSuperiorSalto)
				{
					j = -limiteSuperiorSalto;
					jumpEnd = true;
				}

				if(j <= limiteSuperiorSalto)
				{
					incrementoJ = 1.0777779f;
				}
				
				j = j * incrementoJ;
				
				if(transform.localScale.x < 0)
				{
					h = -2.5f + backEnemy;
				}
				else
				{
					h = 2.5f + -backEnemy;
				}

				Vector3 movement = ((Vector3.right * (h)) + (Vector3.up * (j))) * (2.5f) * Time.deltaTime;
				transform.position += movement;


			}
		}
		// Knockback arc used for round kicks, the special attack and death. h moves the enemy away
		// from the player it faces. j decays by 0.8 per step (4, 3.2, 2.56…) and then falls faster
		// by the 1.0777779 factor, at a fixed speed of 2.5.
		if((onGround == true && fall == true ) || (onGround == true && death == true ))
		{
			
			jump = true;
			float incrementoJ = 0f;
			if(j > limiteSuperiorSalto )
			{
				incrementoJ = 0.8f;
			}
			if(j < limiteSuperiorSalto && j > -limiteSuperiorSalto)
			{
				j = -limiteSuperiorSalto;
				jumpEnd = true;
			}
			
			if(j <= limiteSuperiorSalto)
			{
				incrementoJ = 1.0777779f;
			}
			
			j = j * incrementoJ;
			
			if(transform.localScale.x < 0)
			{
				h = 2.5f + backEnemy;
			}
			else
			{
				h = -2.5f + -backEnemy;
			}
			Vector3 movement = ((Vector3.right * (h)) + (Vector3.up * (j))) * (2.5f) * Time.deltaTime;
			transform.position += movement;

		}


		// While knocked down and alive, it waits the random rangoLevantar, then gets up and drops
		// any pending hit reaction.
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Fall") && !death)
		{
			if(rangoLevantar == 0)
				rangoLevantar = asignarRango();
			contadorLevantar += Time.deltaTime;
			if(contadorLevantar >= rangoLevantar)
			{
				anim.SetTrigger("Get Up");
				anim.ResetTrigger("Danno");
				rangoLevantar = 0;
				rebotar = false;
				launch = false;
			}
		}
		else
		{
			contadorLevantar = 0;
		}
		anim.SetBool("Jump", jump);


	}
	
	void Awake()
	{
		anim = GetComponent<Animator>();
	}

	void OnTriggerEnter2D(Collider2D golpe)
	{
        // On the ground, a hit counts only within 0.25 of the player's ground height, which keeps
        // it to the same depth lane. In the air, any punch or kick counts, but a slam or round
        // kick cancels the Danno reaction.
        if (!jump)
        {
            if (player.GetComponent<PlayerControl>().ground + 0.25f > transform.position.y)
            {
                if (player.GetComponent<PlayerControl>().ground - 0.25f < transform.position.y)
                {
                    if (golpe.CompareTag("Punch"))
                    {
                        anim.SetTrigger("Danno");
                        punch = true;
                    }
                    if (golpe.CompareTag("Kick"))
                    {
                        anim.SetTrigger("Danno");
                        kick = true;
                    }
                }
            }
        }
        else if (golpe.CompareTag("Punch") || golpe.CompareTag("Kick"))
        {
            if (!animPlayer.GetCurrentAnimatorStateInfo(0).IsName("Slam") && !animPlayer.GetCurrentAnimatorStateInfo(0).IsName("Slam 0"))
            {
                if (!animPlayer.GetCurrentAnimatorStateInfo(0).IsName("RoundKick") && !animPlayer.GetCurrentAnimatorStateInfo(0).IsName("RoundKick 0"))
                {
                    anim.SetTrigger("Danno");
                }
                else
                {
                    anim.ResetTrigger("Danno");
                }
            }
            else
            {
                anim.ResetTrigger("Danno");
            }

            if (golpe.CompareTag("Punch"))
            {
                punch = true;
            }
            if (golpe.CompareTag("Kick"))
            {
                kick = true;
            }
        }

		// Checks animator layer 2 for SuperAnim whatever the collider's tag, so any trigger
		// contact during the special attack applies it.
		if(animPlayer.GetCurrentAnimatorStateInfo(2).IsName("SuperAnim"))
		{
			anim.Rebind();
			launch = false;
			fall = true;
			onGround = true;
			j = 4f; //Aumento de Fuerza

            player.GetComponent<PlayerControl>().GenerateSuperInEnemy(gameObject.transform.position); //Generamos las partículas de exaltación

            // The special attack deals 25, 31, 38, 44 or 50 damage for modifiers 1 to 5. This
            // damage is not clamped at 0, unlike ReducirVida; the death checks take any value at or
            // below 0.
            if (superPowerModifier == 1)
            {
                vida -= 25; // Reducir vida
            }
            else if(superPowerModifier == 2)
            {
                vida -= 31; // Reducir vida
            }
            else if (superPowerModifier == 3)
            {
                vida -= 38; // Reducir vida
            }
            else if (superPowerModifier == 4)
            {
                vida -= 44; // Reducir vida
            }
            else if (superPowerModifier == 5)
            {
                vida -= 50; // Reducir vida
            }
		}

	}


    /// <summary>
    /// Multiplier by modifier: 2 gives ×1.25, 3 gives ×1.5, 4 gives ×1.75 and 5 gives ×2; any other
    /// value leaves the damage unchanged. The kick multiplier wins when both flags are set.
    /// </summary>
    public void ReducirVida(float reduccion)
    {
        if (kick) //Incremento por patada
        {
            if (kickModifier == 2)
            {
                reduccion *= 1.25f;
            }
            else if(kickModifier == 3)
            {
                reduccion *= 1.5f;
            }
            else if (kickModifier == 4)
            {
                reduccion *= 1.75f;
            }
            else if (kickModifier == 5)
            {
                reduccion *= 2;
            }
        }
        else if (punch) //Incremento por puño
        {
            if (punchModifier == 2)
            {
                reduccion *= 1.25f;
            }
            else if(punchModifier == 3)
            {
                reduccion *= 1.5f;
            }
            else if (punchModifier == 4)
            {
                reduccion *= 1.75f;
            }
            else if (punchModifier == 5)
            {
                reduccion *= 2;
            }
        }

        vida -= reduccion; //Reducción total de vida 
       
        // Clamped to 0; the death checks take 0 or below.
        if (vida < 0)
		{
			vida = 0;
		}
    }

	private float asignarRango()
	{
		return Random.Range(0.5f,3);
	}
	
	/// <summary>
	/// Acts only after death and only once; setting contadorMuerte to 1 lets the blink-and-remove
	/// block in FixedUpdate start.
	/// </summary>
	public void iniciarMuerte()
	{
		if(death && contadorMuerte == 0)
			contadorMuerte ++;
	}

	/// <summary>
	/// Same lane test and reaction as a punch trigger, without checking any collider tag;
	/// FixedUpdate applies the damage.
	/// </summary>
	public void GolpeCabeza()
	{
		if(!jump)
		{
            if (player.GetComponent<PlayerControl>().ground + 0.25f > transform.position.y)
            {
                if (player.GetComponent<PlayerControl>().ground - 0.25f < transform.position.y)
                {
                    anim.SetTrigger("Danno");
                    punch = true;
                }
            }
		}
		else
		{
            if (!animPlayer.GetCurrentAnimatorStateInfo(0).IsName("Slam") && !animPlayer.GetCurrentAnimatorStateInfo(0).IsName("Slam 0"))
            {
                if (!animPlayer.GetCurrentAnimatorStateInfo(0).IsName("RoundKick") && !animPlayer.GetCurrentAnimatorStateInfo(0).IsName("RoundKick 0"))
                {
                    anim.SetTrigger("Danno");
                }
                else
                {
                    anim.ResetTrigger("Danno");
                }
            }
            else
            {
                anim.ResetTrigger("Danno");
            }

            punch = true;
		}
	}

	/// <summary>
	/// Reports whether a hit would count, using the same lane test as a punch, without changing any
	/// state.
	/// </summary>
	public bool GolpeValido()
	{
		bool result = false;
		if(!jump)
		{
			if(player.GetComponent<PlayerControl>().ground + 0.25f > transform.position.y)
			{
				if(player.GetComponent<PlayerControl>().ground - 0.25f < transform.position.y)
				{
					result = true;
				}
			}
		}
		else
		{
			result = true;
		}
		return result;

	}

	public void FallDustCreate()
	{
		// The dust is placed at the recorded ground height, not at the enemy's current y.
		Instantiate(FallDust, new Vector3(transform.position.x, ground, 0), Quaternion.identity);
	}

}
