/*
 * Moves and animates a brawler character on a 2D stage where y is both walking depth and jump
 * height. Update turns keyboard buttons into fields: direction, jump start, attack triggers,
 * double-tap run and Super. FixedUpdate then uses those fields and the on-screen joystick to move
 * the transform, play the jump and knockdown arcs, flip the sprite, and time landing, rising and
 * game over. The field ground holds the y the character stood on before leaving it, and each
 * airborne arc ends when y comes back near it. Start expects objects tagged TotalController,
 * MainCamera and LevelController. Trigger hits and public methods called from elsewhere change
 * life, energy and run state.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{

    /// <summary>
    /// Flip toggles this together with the sign of the x scale, and the movement code reads it to
    /// decide when to flip.
    /// </summary>
    [HideInInspector]
    public bool facingRight = true;
    /// <summary>
    /// Base speed that the others derive from: 1.2 times at jump start and twice while running on
    /// the ground.
    /// </summary>
    public float maxSpeed = 4f;
    /// <summary>
    /// Current speed factor for player-controlled movement; Start, ResetSpeed and ReStart put it
    /// back to maxSpeed.
    /// </summary>
    public float runSpeed;
    /// <summary>
    /// While set, FixedUpdate skips player movement and counts 0.9 seconds before clearing it, and
    /// Update ignores taps for double-tap running.
    /// </summary>
    public bool StopMovement;
    public string horizontalAxis = "Horizontal";
    public string verticalAxis = "Vertical";
    /// <summary>
    /// Starting upward value of j when a jump begins.
    /// </summary>
    public float jumpForce = 1f;
    /// <summary>
    /// Each airborne step multiplies a rising j by this and a falling j by 0.97 divided by it; with
    /// 0.95 the falling factor is about 1.021.
    /// </summary>
    public float decreaseJump = 0.95f;
    /// <summary>
    /// Once j lies strictly between minus and plus this value, j snaps to the negative value and
    /// jumpEnd is set, which turns the rise into the descent.
    /// </summary>
    public float limiteSuperiorSalto = 0.3f;
    /// <summary>
    /// Stage y the character stands on. It is copied from the position on each grounded
    /// player-controlled step and clamped to the stage band, and landing and dust are measured from
    /// it.
    /// </summary>
    public float ground;
    /// <summary>
    /// Knockdown flag, set by heavy hits or by life reaching zero, and cleared on landing or on
    /// rising.
    /// </summary>
    public bool falling;
    public float life;
    public float energy;
    public GameObject controlNivel;
    public int indicePersonaje;
    /// <summary>
    /// SonidoPunno uses entries 0 and 1 and SonidoPatada uses 2 and 3, so four clips are needed.
    /// </summary>
    public AudioClip[] sonidosGolpes = new AudioClip[4];
    /// <summary>
    /// True for the whole jump or knockdown arc; it blocks new jumps, Super and all incoming
    /// damage, and only landing clears it.
    /// </summary>
    public bool jump;
    public GameObject JumpDust;
    public GameObject FallDust;
    public GameObject FallDust2;
    public GameObject Dash;
    public GameObject SuperEffect;
    public int DineroTotal;
    /// <summary>
    /// FixedUpdate sets this back to true each step, and the keyboard branches clear it so held
    /// keys win over the joystick.
    /// </summary>
    public bool screenJoystick = true;
    public GameObject[] DamageSounds;
    public GameObject LandSound;
    public GameObject FallSound;
    public AudioClip DeathSound;
    public AudioClip[] HurtSound;
    /// <summary>
    /// Chooses the damage table in OnTriggerEnter2D; values other than 0 and 1 only take the boss,
    /// projectile and weapon hits.
    /// </summary>
    public int numPlayer;

    /// <summary>
    /// Set when a knockdown starts and cleared only by resetFall. Until then attacks, walking,
    /// flipping and dust are blocked.
    /// </summary>
    private bool fall;
    /// <summary>
    /// Marks the descending half of an arc and enables the landing checks; the next grounded step
    /// clears it.
    /// </summary>
    private bool jumpEnd;
    private Animator anim;
    /// <summary>
    /// Horizontal direction: -1, 0 or 1 from keys, a joystick value, or ±3.7 during knockdown.
    /// </summary>
    private float h;
    /// <summary>
    /// Vertical value: depth direction on the ground, signed speed during a jump or knockdown.
    /// </summary>
    private float j;
    /// <summary>
    /// Countdown in fixed steps, set to 12 by each attack. Punch and Kick triggers are cleared when
    /// it reaches 1, so a trigger the animator has not used expires.
    /// </summary>
    private int resetTriggers;
    /// <summary>
    /// Blocks movement while true; it clears whenever the base animator layer is in standing, Walk
    /// or Run.
    /// </summary>
    private bool attack;
    private GameObject Joystick;
    private float tapDelta;
    private float tapTime;
    private bool buttondown;
    private int tapCount;
    private bool run;
    /// <summary>
    /// Set when the JumpEnd animation is triggered, and cleared on landing; it blocks attacks near
    /// the ground.
    /// </summary>
    private bool stopPunch;
    private Camera camera;
    /// <summary>
    /// Seconds spent in the HitGround state of animator layer 1: one second to rise while life
    /// remains, four seconds after life runs out.
    /// </summary>
    private float contadorLevantarse;
    private float contadorResetMuerte;
    private float ContStopMovement;

    /// <summary>
    /// Stage y band, copied from ControlNivel in Start and ReStart; it clamps ground and stops
    /// depth movement.
    /// </summary>
    private float limiteSuperiorEscenario;
    private float limiteInferiorEscenario;
    private GameObject levelController;
    private bool HorizontalButtonDown;
    private bool VerticalButtonDown;
    /// <summary>
    /// Keeps ReducirVida to one call per death; it clears only when the character revives.
    /// </summary>
    private bool Lifeless;
    private GameObject TotalControl;
    /// <summary>
    /// Values 2 to 5 scale Originallife in SetTotalLife; superChargeModifier does the same for the
    /// energy gained per IncreaseEnergy call.
    /// </summary>
    private int healthModifier;
    private int superChargeModifier;
    /// <summary>
    /// Lets ActivateRun spawn one dash effect until DeactivateRun allows another.
    /// </summary>
    private bool crearDash = true;
    /// <summary>
    /// Maximum life and refill value; SetTotalLife scales it in Start before life is set from it.
    /// </summary>
    public float Originallife = 100f;
    /// <summary>
    /// Energy needed for Super; IncreaseEnergy caps energy at exactly this value so the equality
    /// checks can pass.
    /// </summary>
    public float Originalenergy = 200f;

    // Use this for initialization
    void Start()
    {
        // The GameController modifiers are read here, so Originallife is scaled before life is
        // filled from it. For example, 100 at modifier 3 becomes 150.
        TotalControl = GameObject.FindGameObjectWithTag("TotalController");
        TotalControl.GetComponent<GameController>().SetLvlContr();
        healthModifier = TotalControl.GetComponent<GameController>().ReturnhealthModifier();
        superChargeModifier = TotalControl.GetComponent<GameController>().ReturnsuperChargeModifier();
        if (healthModifier > 1)
        {
            SetTotalLife();
        }
        runSpeed = maxSpeed;
        camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        levelController = GameObject.FindGameObjectWithTag("LevelController");
        limiteSuperiorEscenario = levelController.GetComponent<ControlNivel>().limiteSuperiorEscenario;
        limiteInferiorEscenario = levelController.GetComponent<ControlNivel>().limiteInferiorEscenario;
        life = Originallife;
        // Energy starts empty, so Super stays unavailable until IncreaseEnergy has filled the bar.
        energy = 0f;
    }

    /// <summary>
    /// Stores the on-screen joystick. FixedUpdate reads its Joystick component on every step where
    /// no keyboard direction is held, so this must be called before play starts.
    /// </summary>
    public void GetJoystick(GameObject joystick)
    {
        this.Joystick = joystick;
    }

    /// <summary>
    /// Maps modifier 2, 3, 4 and 5 to 1.25, 1.5, 1.75 and 2 times; any other value leaves
    /// Originallife as it is. For example, 100 at modifier 4 gives 175.
    /// </summary>
    private void SetTotalLife()
    {
        if (healthModifier == 2)
        {
            Originallife *= 1.25f;
        }
        else if (healthModifier == 3)
        {
            Originallife *= 1.5f;
        }
        else if (healthModifier == 4)
        {
            Originallife *= 1.75f;
        }
        else if (healthModifier == 5)
        {
            Originallife *= 2f;
        }
    }

    void Awake()
    {
        // The Animator is taken in Awake so it is ready before Start and before any outside call.
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs once per death: Lifeless stays set until FixedUpdate revives the character, even
        // though life stays at or below zero.
        if (life <= 0 && !Lifeless)
        {
            levelController.GetComponent<ControlNivel>().ReducirVida();
            Lifeless = true;
        }

        // Check if the dobble click is activated
        if (buttondown)
        {
            tapTime += Time.deltaTime;
            // tapTime counts seconds since the first horizontal tap. A lone tap that gets no
            // second one within 6 seconds is dropped, and run is cleared.
            if (tapTime > 6 && tapCount == 1)
            {
                tapCount = 0;
                buttondown = false;
                tapTime = 0;
                run = false;
            }
        }

        // Held states are cached here for FixedUpdate, which can run zero or several times per
        // frame.
        VerticalButtonDown = Input.GetButton("Vertical");
        HorizontalButtonDown = Input.GetButton("Horizontal");

        //SALTO
        if (Input.GetButtonDown("Jump") && !jump)
        {
            // The jump starts with j at jumpForce and a speed of 1.2 times maxSpeed for the arc;
            // jumpButton repeats these steps for the on-screen button.
            jump = true;
            if (!fall)
            {
                Instantiate(JumpDust, new Vector3(transform.position.x, ground, 0), Quaternion.identity);
            }
            j = jumpForce;
            runSpeed = maxSpeed * 1.2f;
        }

        // Left and Right Buttons
        if (HorizontalButtonDown)
        {
            // While the button is held, any positive axis value becomes 1 and any other value
            // becomes -1. FixedUpdate's movement branch recomputes h the same way.
            h = Input.GetAxis("Horizontal");
            if (h > 0)
            {
                h = 1;
            }
            else
            {
                h = -1;
            }
        }
        else
        {
            h = 0;
        }

        if (Input.GetButtonDown("Punch") && !stopPunch && !fall)
        {
            // Attacking sets attack only when not running, so a running attack does not freeze
            // movement; resetTriggers clears leftover triggers after 12 fixed steps.
            anim.SetTrigger("Punch");
            resetTriggers = 12;
            if (!run)
            {
                attack = true;
            }
        }

        if (Input.GetButtonDown("Kick") && !stopPunch && !fall)
        {
            anim.SetTrigger("Kick");
            resetTriggers = 12;
            if (!run)
            {
                attack = true;
            }
        }

        // Needs the bar exactly full, life left and no jump. It empties energy and tells the level
        // controller to turn off the Super button, in the same way as Super().
        if (Input.GetButtonDown("Super") && energy == Originalenergy && life > 0 && !jump)
        {
            anim.SetTrigger("Super");
            energy = 0f;
            levelController.GetComponent<ControlNivel>().DeactivateSBoton();
        }

        if (!StopMovement)
        {
            //DOBLE CLICK CORRER
            if (Input.GetButtonDown("Horizontal"))
            {
                // Each press counts one tap and starts the tapTime clock.
                tapCount++;
                Debug.Log("TapCount = " + tapCount);
                buttondown = true;
                // A second tap starts running only if tapTime, minus the frame delta stored in
                // tapDelta at the previous tap, is under 0.65 seconds.
                if (tapCount == 2 && (tapTime - tapDelta) < 0.65)
                {
                    run = true;
                    runSpeed = runSpeed * 2;
                    // Example with maxSpeed 4: from 4 the doubled speed is 8 and stays. From the
                    // jump value 4.8 it is 9.6, not above 9.6, and stays. From 8 it would be 16,
                    // so it drops back to 8.
                    if (runSpeed > maxSpeed * 2.4)
                    {
                        runSpeed = maxSpeed * 2;
                    }
                }
                // tapDelta holds the frame duration at the tap, not a timestamp.
                tapDelta = Time.deltaTime;
            }
            if (Input.GetButtonUp("Horizontal") && tapCount > 1)
            {
                // Releasing after the second tap ends the run. Releasing after one tap keeps
                // tapCount at 1, so the next press can be the second tap.
                tapCount = 0;
                buttondown = false;
                tapTime = 0f;
                run = false;
            }
        }
    }

    // FixedUpdate is called on a fixed amount of frames
    void FixedUpdate()
    {
        // Clamping ground to the stage band keeps the landing test and dust inside the band, even
        // if the character left it.
        if (ground > limiteSuperiorEscenario)
        {
            ground = limiteSuperiorEscenario;
        }
        if (ground < limiteInferiorEscenario)
        {
            ground = limiteInferiorEscenario;
        }
        // Out of life while not yet knocked down starts the knockdown arc below.
        if (life <= 0 && !fall)
        {
            falling = true;
        }

        screenJoystick = true;

        // Controls the end of the animation for Punch or Kick 
        if (resetTriggers > 0)
        {
            // Trace: set to 12 at an attack, the value reaches 1 on the twelfth fixed step, the
            // triggers reset, and it then drops to 0.
            if (resetTriggers == 1)
            {
                anim.ResetTrigger("Punch");
                anim.ResetTrigger("Kick");
            }
            resetTriggers--;
        }

        //  Attack is reseted when the anim goes back to standing, walk or run
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("standing") || anim.GetCurrentAnimatorStateInfo(0).IsName("Walk") || anim.GetCurrentAnimatorStateInfo(0).IsName("Run"))
        {
            attack = false;
        }
        // Falling state
        if (falling)
        {
            // Knockdown arc: j starts at 4 unless already airborne and is multiplied by 0.8 while
            // above limiteSuperiorSalto. For example, with 0.3 the values go 4, 3.2, 2.56 … 0.344,
            // 0.275. Then j snaps to -0.3 and grows by about 1.078 each step: -0.323, -0.348 and
            // on.
            fall = true; // Not able to attack.
            if (!jump)
            {
                j = 4f;
            }
            // Falling on the ground and loosing life
            if (life > 0)
            {
                anim.SetTrigger("Fall");
            }
            // Falling of the ground and loosing the game because of the life decrement
            else
            {
                anim.SetTrigger("Fall");
            }

            // Beginning of the fall by jump with the reset of the jumpForce (wherever the character was)
            jump = true;
            float caida = 0f;
            if (j > limiteSuperiorSalto) { caida = 0.8f; }
            if (j < limiteSuperiorSalto && j > -limiteSuperiorSalto)
            {
                j = -limiteSuperiorSalto;
                jumpEnd = true;
            }
            if (j <= limiteSuperiorSalto) { caida = 1.0777779f; }
            j = j * caida;
            if (transform.localScale.x < 0)
            {
                // The body slides opposite to its facing; an x scale below 0 means facing left, so
                // it moves right at 3.7. The step uses a fixed factor of 2.5, not runSpeed.
                h = 3.7f;
            }
            else
            {
                h = -3.7f;
            }

            // Checking the limits on the x axis
            Vector3 screenPose = camera.WorldToScreenPoint(gameObject.transform.position);
            // A margin of 5% of the screen width at each edge stops the knockback slide.
            if (screenPose.x <= (camera.pixelWidth) * 0.05) { h = 0f; }
            if (screenPose.x >= (camera.pixelWidth) - (camera.pixelWidth) * 0.05) { h = 0f; }

            // Position where to go
            Vector3 PosMov = (Vector3.right * h + Vector3.up * j) * 2.5f * Time.deltaTime;
            // Move the character
            transform.position += PosMov;
        }

        if (!StopMovement)
        {
            // Resetting here gives the next movement stop its full 0.9 seconds.
            ContStopMovement = 0;

            /*---------------  MOVEMENT CONTROIS  ----------------------*/
            // UP and Down
            if (!jump)
            {
                // On the ground, j is the depth direction rather than a jump speed.
                if (VerticalButtonDown)
                {
                    screenJoystick = false; // Screen Joystick not active while using PC controls
                    j = Input.GetAxis("Vertical");
                    if (j > 0) { j = 1; }
                    else { j = -1; }
                }
                else { j = 0; }
                if (screenJoystick)
                {
                    // Joystick values replace keyboard input only on steps where no key of that
                    // axis is held.
                    j = Joystick.GetComponent<Joystick>().movimiento.y;
                }
                // ground follows y only while not jumping, so during a jump it keeps the takeoff
                // height.
                ground = transform.position.y;
                jumpEnd = false;
                stopPunch = false;
            }
            else
            {
                attack = false; // Not able to attack until finish the jump
                // More intensity of movement depending on the position of the jumpForce
                float incrementoJ = 0f;
                // Jump arc with jumpForce 1, decreaseJump 0.95 and limit 0.3: j shrinks by 0.95
                // each step and drops below 0.3 after 24 steps (about 0.292). It then snaps to
                // -0.3 and is multiplied by about 1.021, giving -0.306, and keeps growing downward
                // until landing.
                if (j > limiteSuperiorSalto) { incrementoJ = decreaseJump; }
                if (j < limiteSuperiorSalto && j > -limiteSuperiorSalto)
                {
                    j = -limiteSuperiorSalto;
                    jumpEnd = true; // Animation of the end in the jump
                }
                if (j <= limiteSuperiorSalto) { incrementoJ = 0.97f / decreaseJump; }
                j = j * incrementoJ;
            }

            // Left and Right Buttons
            if (HorizontalButtonDown)
            {
                screenJoystick = false; // Screen Joystick not active while using PC controls
                h = Input.GetAxis("Horizontal");
                if (h > 0) { h = 1; }
                else { h = -1; }
            }
            else { h = 0; }
            if (screenJoystick)
            {
                h = Joystick.GetComponent<Joystick>().movimiento.x;
            }

            if (h != 0 || j != 0)
            {
                // Running on the ground sets runSpeed to twice maxSpeed unless it equals exactly
                // 1.7 times maxSpeed.
                if (run && !jump)
                {
                    anim.SetBool("Run", run);
                    if (runSpeed != maxSpeed * 1.7)
                    {
                        runSpeed = maxSpeed * 2;
                    }
                }
                else
                {
                    anim.SetBool("Walk", true);
                    anim.SetBool("Run", run);
                }
            }
            else
            {
                anim.SetBool("Run", false);
                anim.SetBool("Walk", false);
            }

            // Limits of the scene on the Y axis. In the limits the character STOP to move in this axis
            if (transform.position.y <= limiteInferiorEscenario && j == -1) { j = 0f; }
            if (transform.position.y >= limiteSuperiorEscenario && j == 1) { j = 0f; }

            // The character dosen't move if the x value is near the limits (x value not modify because there are buildings that don't pass the limits)
            Vector3 screenPos = camera.WorldToScreenPoint(gameObject.transform.position);
            // Only the move toward the edge the character is near is cancelled, so stepping back
            // toward the centre still works.
            if (screenPos.x <= (camera.pixelWidth) * 0.05 && h == -1) { h = 0; }
            if (screenPos.x >= (camera.pixelWidth) - (camera.pixelWidth) * 0.05 && h == 1) { h = 0; }

            // Position where to go
            Vector3 PosMov = (Vector3.right * h + Vector3.up * j) * runSpeed * Time.deltaTime;

            // If it is not in any attack, move!!!
            if (!attack && !fall)
            {
                //Dont move if the Super anim is being shown
                if (!anim.GetCurrentAnimatorStateInfo(2).IsName("SuperAnim"))
                {
                    // Position changes only when not attacking, not knocked down, and layer 2 is
                    // not playing SuperAnim; input is still read on those steps.
                    transform.position += PosMov;
                }
            }
        }
        // Movement is stopped for a short time
        else
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed step; with 0.02 the stop lasts 45
            // steps.
            ContStopMovement += Time.deltaTime;
            if (ContStopMovement >= 0.9)
            {
                ContStopMovement = 0;
                StopMovement = false;
            }
        }

        // Flip Character
        if (!falling)
        {
            // Not applied while falling, and Flip itself refuses while fall is set.
            if (h > 0 && !facingRight)
                Flip();
            else if (h < 0 && facingRight)
                Flip();
        }

        // Jump End
        if (jumpEnd)
        {
            // The character lands once y is no more than 0.2 above ground. A knockdown landing
            // plays HitGround and the fall sound, and adds the death sound when life is gone. A
            // normal landing plays the land sound.
            if (ground + 0.2 >= transform.position.y)
            {
                jump = false;
                stopPunch = false;
                if (falling)
                {
                    anim.SetTrigger("HitGround");
                    Instantiate(FallSound, transform.position, Quaternion.identity);
                    if (life <= 0)
                    {
                        GetComponent<AudioSource>().clip = DeathSound;
                        GetComponent<AudioSource>().Play();
                    }
                }
                else
                {
                    Instantiate(LandSound, transform.position, Quaternion.identity);
                }
                if (!fall)
                {
                    // The fall flag stays set until resetFall, so knockdown landings make no dust.
                    Instantiate(FallDust, new Vector3(transform.position.x, ground, 0), Quaternion.identity);
                }
                falling = false;
            }
        }
        if (jumpEnd)
        {
            // On the descent, JumpEnd starts within 2.2 units of ground, only once per arc, and
            // attacks are blocked from then until landing.
            if (ground + 2.2 >= transform.position.y)
            {
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("JumpEnd"))
                {
                    anim.SetTrigger("JumpEnd");
                    stopPunch = true;
                }
            }
        }

        // Loosing the life because of falling
        if ((anim.GetCurrentAnimatorStateInfo(1).IsName("HitGround")) && life > 0)
        {
            // With life left, the character rises after one second in HitGround and the knockdown
            // triggers are cleared.
            contadorLevantarse += Time.deltaTime;
            if (contadorLevantarse >= 1)
            {
                anim.SetTrigger("Rise");
                contadorLevantarse = 0;
                falling = false;
                anim.ResetTrigger("Fall");
                anim.ResetTrigger("HitGround");
            }
        }
        // Loosing the GAME because of falling
        else if ((anim.GetCurrentAnimatorStateInfo(1).IsName("HitGround")) && life <= 0)
        {
            // The counter stops at 4, so once four seconds have passed this branch repeats the
            // GameController check on every step.
            if (contadorLevantarse < 4)
            {
                contadorLevantarse += Time.deltaTime;
            }
            if (contadorLevantarse >= 4)
            {
                // If lives remain, the character revives with full life and empty energy, and
                // Lifeless is cleared so the next death calls ReducirVida again. Otherwise the
                // death menu is shown.
                if (TotalControl.GetComponent<GameController>().GetLife() > 0)
                {
                    TotalControl.GetComponent<GameController>().ShowDeathMenu(false);
                    anim.SetTrigger("Rise");
                    contadorLevantarse = 0;
                    falling = false;
                    anim.ResetTrigger("Fall");
                    anim.ResetTrigger("HitGround");
                    life = Originallife;
                    energy = 0;
                    Lifeless = false;
                }
                else
                {
                    TotalControl.GetComponent<GameController>().ShowDeathMenu(true);
                }
            }
        }
        // The Jump bool is copied to the animator on every step.
        anim.SetBool("Jump", jump);
    }

    public void lookAt(bool derecha)
    {
        // The sign of the x scale decides the current facing here, not facingRight; no flip
        // happens while fall is set.
        if (transform.localScale.x > 0)
        {
            if (!derecha)
            {
                Flip();
            }
        }
        else
        {
            if (derecha)
            {
                Flip();
            }
        }
    }

    // Flip the orientation of the character
    private void Flip()
    {
        // Doing nothing while knocked down keeps facingRight and the scale flipped together.
        if (!fall)
        {
            // Switch the way the character is facing.
            facingRight = !facingRight;

            // Multiply the player's x local scale by -1.
            Vector3 characterScale = transform.localScale;
            characterScale.x *= -1;
            transform.localScale = characterScale;
        }
    }

    public void ControlCaida()
    {
        // j becomes the threshold value with its sign kept; a j of zero counts as downward.
        if (j > 0) { j = limiteSuperiorSalto; }
        else { j = -limiteSuperiorSalto; }
    }

    public void SonidoPunno()
    {
        // Random.value lies in 0 to 1, so clip 1 plays about 60% of the time and clip 0 otherwise.
        if (Random.value < 0.6) { GetComponent<AudioSource>().clip = sonidosGolpes[1]; }
        else { GetComponent<AudioSource>().clip = sonidosGolpes[0]; }
        GetComponent<AudioSource>().Play();
    }

    public void SonidoPatada()
    {
        // Clip 2 plays about 60% of the time and clip 3 otherwise.
        if (Random.value < 0.6) { GetComponent<AudioSource>().clip = sonidosGolpes[2]; }
        else { GetComponent<AudioSource>().clip = sonidosGolpes[3]; }
        GetComponent<AudioSource>().Play();
    }

    public void golpeBoton(string ataque)
    {
        // On-screen version of the attack keys; ataque names the animator trigger, but the
        // countdown only resets Punch and Kick.
        if (!stopPunch && !fall)
        {
            anim.SetTrigger(ataque);
            resetTriggers = 12;
            if (!run)
            {
                attack = true;
            }
        }
    }

    public void jumpButton(string comando)
    {
        // Only the command "Jump" acts, with the same checks and effects as the Jump key.
        if (comando == "Jump" && !jump)
        {
            jump = true;
            if (!fall)
            {
                Instantiate(JumpDust, new Vector3(transform.position.x, ground, 0), Quaternion.identity);
            }
            j = jumpForce;
            runSpeed = maxSpeed * 1.2f;
        }
    }

    public void ResetSpeed()
    {
        // Restores the base speed after the 1.2 jump boost or the 2 running factor.
        runSpeed = maxSpeed;
    }

    public void stopRunning()
    {
        // attack stays set until the base layer returns to standing, Walk or Run, so movement
        // halts until then.
        run = false;
        attack = true; // Empiezo a golpear para que no me deje correr de seguido
        anim.SetBool("Run", false);
    }

    public void resetFall()
    {
        // The only place fall is cleared; until this runs, attacks, movement, flipping and dust
        // stay blocked.
        fall = false;
    }

    //Life updates depending on the level and the enemy
    void OnTriggerEnter2D(Collider2D golpe)
    {
        // Hits are ignored while jump is set, so a knocked-down character takes no further damage
        // until landing. A collider has one tag, so at most one block below applies. Life may drop
        // below zero, and Update and FixedUpdate handle that.
        if (!jump)
        {
            /////// NIVEL 1 ///////////////
            if (numPlayer == 0)
            {
                // Table for numPlayer 0: 3, 6, 9, 12 and 15 for the named enemy groups and 5 for
                // plain hits.
                if ((golpe.CompareTag("EnemyPunchPandillero")) || (golpe.CompareTag("EnemyKickPandillero")))
                {
                    anim.SetTrigger("Danno");
                    life -= 3;
                    levelController.GetComponent<ControlNivel>().DamageContadorReset();
                    Instantiate(DamageSounds[Random.Range(0, DamageSounds.Length)], transform.position, Quaternion.identity);
                    GetComponent<AudioSource>().clip = HurtSound[Random.Range(0, HurtSound.Length)];
                    GetComponent<AudioSource>().Play();
                }
                if ((golpe.CompareTag("EnemyPunchNinja")) || (golpe.CompareTag("EnemyKickNinja")))
                {
                    anim.SetTrigger("Danno");
                    life -= 6f;
                    levelController.GetComponent<ControlNivel>().DamageContadorReset();
                    Instantiate(DamageSounds[Random.Range(0, DamageSounds.Length)], transform.position, Quaternion.identity);
                    GetComponent<AudioSource>().clip = HurtSound[Random.Range(0, HurtSound.Length)];
                    GetComponent<AudioSource>().Play();
                }
                if ((golpe.CompareTag("EnemyPunchZombies")) || (golpe.CompareTag("EnemyKickZombies")))
                {
                    anim.SetTrigger("Danno");
                    life -= 9f;
                    levelController.GetComponent<ControlNivel>().DamageContadorReset();
                    Instantiate(DamageSounds[Random.Range(0, DamageSounds.Length)], transform.position, Quaternion.identity);
                    GetComponent<AudioSource>().clip = HurtSound[Random.Range(0, HurtSound.Length)];
                    GetComponent<AudioSource>().Play();
                }
                if ((golpe.CompareTag("EnemyPunchSoldiers")) || (golpe.CompareTag("EnemyKickSoldiers")))
                {
                    anim.SetTrigger("Danno");
                    life -= 12;
                    levelController.GetComponent<ControlNivel>().DamageContadorReset();
                    Instantiate(DamageSounds[Random.Range(0, DamageSounds.Length)], transform.position, Quaternion.identity);
                    GetComponent<AudioSource>().clip = HurtSound[Random.Range(0, HurtSound.Length)];
                    GetComponent<AudioSource>().Play();
                }
                if ((golpe.CompareTag("EnemyPunchMobsters")) || (golpe.CompareTag("EnemyKickMobsters")))
                {
                    anim.SetTrigger("Danno");
                    life -= 15f;
                    levelController.GetComponent<ControlNivel>().DamageContadorReset();
                    Instantiate(DamageSounds[Random.Range(0, DamageSounds.Length)], transform.position, Quaternion.identity);
                    GetComponent<AudioSource>().clip = HurtSound[Random.Range(0, HurtSound.Length)];
                    GetComponent<AudioSource>().Play();
                }
                if ((golpe.CompareTag("EnemyPunch")) || (golpe.CompareTag("EnemyKick")))
                {
                    anim.SetTrigger("Danno");
                    life -= 5;
                    levelController.GetComponent<ControlNivel>().DamageContadorReset();
                    Instantiate(DamageSounds[Random.Range(0, DamageSounds.Length)], transform.position, Quaternion.identity);
                    GetComponent<AudioSource>().clip = HurtSound[Random.Range(0, HurtSound.Length)];
                    GetComponent<AudioSource>().Play();
                }
            }
            /////// NIVEL 2 //////
            if (numPlayer == 1)
            {
                // Table for numPlayer 1: the first two groups and the next two swap values (6, 3,
                // 12, 9), with 15 and 5 as before.
                if ((golpe.CompareTag("EnemyPunchPandillero")) || (golpe.CompareTag("EnemyKickPandillero")))
                {
                    anim.SetTrigger("Danno");
                    life -= 6f;
                    levelController.GetComponent<ControlNivel>().DamageContadorReset();
                    Instantiate(DamageSounds[Random.Range(0, DamageSounds.Length)], transform.position, Quaternion.identity);
                    GetComponent<AudioSource>().clip = HurtSound[Random.Range(0, HurtSound.Length)];
                    GetComponent<AudioSource>().Play();
                }
                if ((golpe.CompareTag("EnemyPunchNinja")) || (golpe.CompareTag("EnemyKickNinja")))
                {
                    anim.SetTrigger("Danno");
                    life -= 3;
                    levelController.GetComponent<ControlNivel>().DamageContadorReset();
                    Instantiate(DamageSounds[Random.Range(0, DamageSounds.Length)], transform.position, Quaternion.identity);
                    GetComponent<AudioSource>().clip = HurtSound[Random.Range(0, HurtSound.Length)];
                    GetComponent<AudioSource>().Play();
                }
                if ((golpe.CompareTag("EnemyPunchZombies")) || (golpe.CompareTag("EnemyKickZombies")))
                {
                    anim.SetTrigger("Danno");
                    life -= 12;
                    levelController.GetComponent<ControlNivel>().DamageContadorReset();
                    Instantiate(DamageSounds[Random.Range(0, DamageSounds.Length)], transform.position, Quaternion.identity);
                    GetComponent<AudioSource>().clip = HurtSound[Random.Range(0, HurtSound.Length)];
                    GetComponent<AudioSource>().Play();
                }
                if ((golpe.CompareTag("EnemyPunchSoldiers")) || (golpe.CompareTag("EnemyKickSoldiers")))
                {
                    anim.SetTrigger("Danno");
                    life -= 9;
                    levelController.GetComponent<ControlNivel>().DamageContadorReset();
                    Instantiate(DamageSounds[Random.Range(0, DamageSounds.Length)], transform.position, Quaternion.identity);
                    GetComponent<AudioSource>().clip = HurtSound[Random.Range(0, HurtSound.Length)];
                    GetComponent<AudioSource>().Play();
                }
                if ((golpe.CompareTag("EnemyPunchMobsters")) || (golpe.CompareTag("EnemyKickMobsters")))
                {
                    anim.SetTrigger("Danno");
                    life -= 15;
                    levelController.GetComponent<ControlNivel>().DamageContadorReset();
                    Instantiate(DamageSounds[Random.Range(0, DamageSounds.Length)], transform.position, Quaternion.identity);
                    GetComponent<AudioSource>().clip = HurtSound[Random.Range(0, HurtSound.Length)];
                    GetComponent<AudioSource>().Play();
                }
                if ((golpe.CompareTag("EnemyPunch")) || (golpe.CompareTag("EnemyKick")))
                {
                    anim.SetTrigger("Danno");
                    life -= 5;
                    levelController.GetComponent<ControlNivel>().DamageContadorReset();
                    Instantiate(DamageSounds[Random.Range(0, DamageSounds.Length)], transform.position, Quaternion.identity);
                    GetComponent<AudioSource>().clip = HurtSound[Random.Range(0, HurtSound.Length)];
                    GetComponent<AudioSource>().Play();
                }
            }

            ////////JEFAZOOOOOOOOO//////////////
            if (golpe.CompareTag("BossPunch"))
            {
                // Boss and weapon hits below apply whatever numPlayer is.
                anim.SetTrigger("Danno");
                life = life - 10;
                levelController.GetComponent<ControlNivel>().DamageContadorReset();
                Instantiate(DamageSounds[Random.Range(0, DamageSounds.Length)], transform.position, Quaternion.identity);
                GetComponent<AudioSource>().clip = HurtSound[Random.Range(0, HurtSound.Length)];
                GetComponent<AudioSource>().Play();
            }
            //// PROYECTIL //////
            if (golpe.CompareTag("Proyectil"))
            {
                // Projectile hits take life and play the hit animation but no sounds.
                anim.SetTrigger("Danno");
                life = life - 8;
                levelController.GetComponent<ControlNivel>().DamageContadorReset();
            }
            ///// BOSS KICK //////
            if (golpe.CompareTag("BossKick"))
            {
                // A boss kick starts a knockdown through falling instead of the Danno trigger.
                life = life - 15;
                falling = true;
                levelController.GetComponent<ControlNivel>().DamageContadorReset();
                Instantiate(DamageSounds[Random.Range(0, DamageSounds.Length)], transform.position, Quaternion.identity);
                GetComponent<AudioSource>().clip = HurtSound[Random.Range(0, HurtSound.Length)];
                GetComponent<AudioSource>().Play();
            }
            //////WEAPO0N////
            if (golpe.CompareTag("Weapon"))
            {
                // Weapon hits also knock the character down, with only a hurt voice clip.
                falling = true;
                life = life - 10;
                levelController.GetComponent<ControlNivel>().DamageContadorReset();
                GetComponent<AudioSource>().clip = HurtSound[Random.Range(0, HurtSound.Length)];
                GetComponent<AudioSource>().Play();
            }
        }
    }

    public void resetearCaida()
    {
        // 0.1 lies inside the threshold band, so the next airborne step snaps j to the descent and
        // sets jumpEnd.
        j = 0.1f;
    }

    public void ActivateRun()
    {
        // tapCount 2 lets the horizontal release in Update end this run; runSpeed is raised by
        // FixedUpdate once moving on the ground.
        tapCount = 2;
        run = true;
        if (crearDash)
        {
            GameObject dash = Instantiate(Dash, new Vector3(transform.position.x, ground - 0.2f, 0), Quaternion.identity);
            // The dash is mirrored when the body faces left, meaning x scale below 0.
            if (gameObject.transform.localScale.x < 0)
            {
                Vector3 characterScale = dash.transform.localScale;
                characterScale.x *= -1;
                dash.transform.localScale = characterScale;
            }
            crearDash = false;
        }
    }

    public void DeactivateRun()
    {
        // Leaves runSpeed as it is and allows the next ActivateRun to spawn a dash again.
        tapCount = 0;
        run = false;
        crearDash = true;
    }

    //Regeneration of some life when a powerup is active
    public void RegenLife()
    {
        // Adds a quarter of the maximum, capped at full. For example, with 150 maximum, 130
        // becomes 167.5 and then 150.
        life = life + (Originallife / 4);
        if (life > Originallife) { life = Originallife; }
    }

    //Loss of some life when a powerup is off
    public void ReducirLifeCaida()
    {
        // A flat 15 with no floor; going to zero or below starts the death path on the next
        // Update.
        life = life - 15;
    }

    public void Super()
    {
        // Same checks and effects as the Super key in Update.
        if (energy == Originalenergy && life > 0 && !jump)
        {
            anim.SetTrigger("Super");
            energy = 0;
            levelController.GetComponent<ControlNivel>().DeactivateSBoton();
        }
    }

    public void FallDustCreate()
    {
        // No dust while the fall flag is set, matching the landing dust.
        if (!fall)
        {
            Instantiate(FallDust2, new Vector3(transform.position.x, ground, 0), Quaternion.identity);
        }
    }

    // Every time an enemy is defeated by the player, the counter increase
    public void IncreaseCounter()
    {
        // Forwards to the level controller.
        levelController.GetComponent<ControlNivel>().ContadorIncrementar();
    }

    //Return the initial values of some variables after ReStart
    public void ReStart()
    {
        // Fetches the scene objects and stage band again; life, energy and Originallife are left
        // as they are.
        runSpeed = maxSpeed;
        camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        levelController = GameObject.FindGameObjectWithTag("LevelController");
        limiteSuperiorEscenario = levelController.GetComponent<ControlNivel>().limiteSuperiorEscenario;
        limiteInferiorEscenario = levelController.GetComponent<ControlNivel>().limiteInferiorEscenario;
    }

    public void IncreaseEnergy()
    {
        // Adds 1, 1.25, 1.5, 1.75 or 2 per call for modifiers up to 1, 2, 3, 4 and 5; modifiers
        // above 5 also add 1. For example, at modifier 3 with 200 needed, the 134th call reaches
        // 201.
        if (superChargeModifier > 1)
        {
            if (superChargeModifier == 2) 
            {
                energy += 1.25f;
            }
            else if (superChargeModifier == 3)
            {
                energy += 1.5f;
            }
            else if (superChargeModifier == 4)
            {
                energy += 1.75f;
            }
            else if (superChargeModifier == 5)
            {
                energy += 2f;
            }
            else
            {
                energy++;
            }
        }
        else
        {
            energy++;
        }
        // The cap makes energy exactly equal to Originalenergy, which is the condition Super
        // checks. The button is enabled once the bar is full.
        if (energy >= Originalenergy) 
        { 
            energy = Originalenergy;
            levelController.GetComponent<ControlNivel>().ActivateSBoton();
        }
    }

    public void GenerateSuperInEnemy(Vector3 Position)
    {
       // Spawns the effect at a position chosen by the caller.
       Instantiate(SuperEffect, Position, Quaternion.identity);
    }

    public void SumarVida(float vidaExtra)
    {
        // Adds the amount and caps at the maximum; negative amounts are not floored.
        life += vidaExtra;
        if (life > Originallife)
        {
            life = Originallife;
        }
    }

    public void SumarDinero(int dineroExtra)
    {
        // Coins go to GameController.
        TotalControl.GetComponent<GameController>().AddCoins(dineroExtra);

    }
}
