/*
 * Runs the motorcycle stage. Start registers with the GameController, creates the joystick, the
 * player (using a default prefab when none is tagged Player), the button HUD and the bars
 * indicator. While motoMode is 0, Update spawns ninjas at random intervals that shrink over time,
 * with at most four counted at once, and a helicopter every 9 to 14 seconds. Kills reported
 * through RegistrarMuerteMoto free a spawn slot and queue ticks for the on-screen kill counter,
 * which fades after each update. When the shown count reaches MaximoEnemigos, every enemy is told
 * to die, player control is switched off, and the GameController is later asked to change level.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlNivelMoto : MonoBehaviour {

    public GameObject player;


    public GameObject Joystick;
    public GameObject prefabjoystick;

    public GameObject prefabButtons;

    GameObject BotonesDerecho;

    GameObject BotonesTotal;

    public GameObject defaulPlayer;

    GameObject camera;

    public GameObject BarrasPersonaje;

    /// <summary>
    /// Seconds until the next ninja; the first one comes about 1.2 s in, and later waits are drawn
    /// between bottomRange and topRange.
    /// </summary>
    float timeToCreate = 1.2f;
    /// <summary>
    /// Ninjas spawned minus kills reported to RegistrarMuerteMoto; spawning pauses while this is 4
    /// or more.
    /// </summary>
    int motoCount;

    public GameObject[] IndicadoresMovimiento;

    public GameObject[] EnemyNinjas;
    public GameObject[] NinjaGenerator;

    public GameObject[] CopterIndicator;

    /// <summary>
    /// Spawn-interval window. It starts at 6 to 6.5 s and each spawn narrows it by 0.5, so after
    /// ten spawns it settles at 1 to 1.5 s.
    /// </summary>
    float topRange;
    float bottomRange;

    public GameObject Helicoptero;

    float timeToNextCopter;

    public GameObject Indicator;

    /// <summary>
    /// 0 while enemies are still arriving; set to 1 once all kills are counted, which stops ninja
    /// and helicopter spawning.
    /// </summary>
    public int motoMode;

    public int MaximoEnemigos;

    public GameObject PausaMenu;

    /// <summary>
    /// sumar is the kill count on screen; IncrCont is kills reported but not shown yet.
    /// </summary>
    int sumar;
    int IncrCont;

    public Text Hit;
    public Text NumberC;
    public Image Splat;
    
    /// <summary>
    /// HitTime above 0 means the counter is visible and waiting out its 0.6 s; FadeTime above 0
    /// means the fade-out has started.
    /// </summary>
    float HitTime;
    float FadeTime;

    GameObject TotalControl;

    float cont;

    bool pause;

	// Use this for initialization
    void Start()
    {
        TotalControl = GameObject.FindGameObjectWithTag("TotalController");
        TotalControl.GetComponent<GameController>().SetLvlContr();

        Joystick = Instantiate(prefabjoystick);
        Joystick.transform.parent = gameObject.transform;


        player = GameObject.FindGameObjectWithTag("Player");

        if (player == null) //Si no encontro player, crea el player default y lo encuentra
            Instantiate(defaulPlayer);

        player = GameObject.FindGameObjectWithTag("Player");
        player.transform.parent = gameObject.transform;
        player.GetComponent<PlayerMotorcycleControl>().enabled = true;
        player.GetComponent<PlayerMotorcycleControl>().GetJoystick(Joystick);

        BotonesTotal =  Instantiate(prefabButtons);
        BotonesTotal.transform.parent = gameObject.transform;

        // BotonesDerecho is the right-hand button group that both pause methods hide and show.
        BotonesDerecho = BotonesTotal.GetComponent<HUD_ControlesMovil>().botonRight;

        // This runs only after the player exists, so the joystick can find it.
        Joystick.GetComponent<JoystickMoto>().FindPlayer();


        //Creamos el indicador de barras 
        GameObject barras = Instantiate(BarrasPersonaje, BarrasPersonaje.transform.position, Quaternion.identity);
        barras.transform.parent = gameObject.transform;

        BotonesTotal.SetActive(true);

        Joystick.GetComponent<GUITexture>().enabled = true;


        camera = GameObject.FindGameObjectWithTag("MainCamera");

        bottomRange = 6;
        topRange = 6.5f;


        timeToNextCopter = Random.Range(9f, 14f);

        // A near-zero fade hides the counter at start; each counted kill fades it back to full
        // alpha.
        Hit.CrossFadeAlpha(0f, 0.001f, true);
        NumberC.CrossFadeAlpha(0f, 0.001f, true);
        Splat.CrossFadeAlpha(0f, 0.001f, true);



	}
	
	// Update is called once per frame
	void Update () 
    {

        if (Input.GetButtonDown("Pausa"))
            Pausa("Algo");


        if (motoMode == 0)
        {
            if (motoCount < 4)
            {
                if (timeToCreate < 0)
                {
                    GameObject newninja;

                    // Random.Range with ints excludes the max, so a ninja is picked from the first
                    // three prefabs and placed at one of the first two generators.
                    newninja = Instantiate(EnemyNinjas[Random.Range(0, 3)], NinjaGenerator[Random.Range(0, 2)].transform.position, Quaternion.identity);
                    // Each ninja gets the first five movement indicators, so both arrays need at
                    // least five entries.
                    for (int i = 0; i < 5; i++)
                    {
                        newninja.GetComponent<Ninja_Motorcycle_IA>().InidicadorMovimiento[i] = IndicadoresMovimiento[i];
                    }

                    newninja.transform.parent = gameObject.transform;

                    motoCount++;
                    timeToCreate = Random.Range(bottomRange, topRange);
                    if (bottomRange > 1)
                        bottomRange -= 0.5f;
                    if (topRange > 1.5)
                        topRange -= 0.5f;
                }


                timeToCreate -= Time.deltaTime;
            }

            if (timeToNextCopter > 0)
                timeToNextCopter -= Time.deltaTime;
            else
            {
                GameObject Heli = Instantiate(Helicoptero);

                Heli.transform.parent = gameObject.transform;

                timeToNextCopter = Random.Range(9f, 14f);


            }

        }

        // IncrCont counts the kills RegistrarMuerteMoto reported; one is added to the count each
        // frame, so two kills in the same frame show on two frames.
        if(IncrCont > 0)
        {
            sumar++;
            NumberC.text = ""+ sumar;

            // The label changes to "KILLS" at the second kill; for the first kill the text stays
            // as set in the scene.
            if (sumar == 2)
                Hit.text = "KILLS";
            

            Hit.CrossFadeAlpha(1.0f, 0.001f, true);
            NumberC.CrossFadeAlpha(1.0f, 0.001f, true);
            Splat.CrossFadeAlpha(1.0f, 0.001f, true);

            Hit.GetComponent<Animator>().SetTrigger("Move");
            IncrCont--;

            HitTime += Time.deltaTime;
        }

        if(HitTime > 0)
        {
            HitTime += Time.deltaTime;
            if(HitTime > 0.6f)
            {
                // After 0.6 s the three elements fade out over 1.5 s, ignoring time scale.
                Hit.CrossFadeAlpha(0f, 1.5f, false);
                NumberC.CrossFadeAlpha(0f, 1.5f, false);
                Splat.CrossFadeAlpha(0f, 1.5f, false);

                HitTime = 0;
                FadeTime += Time.deltaTime;
                
            }

        }


        if(FadeTime >0)
        {
            FadeTime += Time.deltaTime;
            if(FadeTime > 1.6)
            {
                FadeTime = 0;
            }
        }

        // RegistrarMuerteMoto stops queuing at the maximum, so sumar never passes it. The
        // condition therefore stays true on every later frame, and KillAll runs each frame from
        // then on.
        if (sumar == MaximoEnemigos)
        {
            KillAll();
            player.GetComponent<PlayerMotorcycleControl>().enabled = false;
            player.GetComponent<BoxCollider2D>().enabled = false;
            player.GetComponent<Animator>().Rebind();

            cont += Time.deltaTime;

            motoMode = 1;
        }

        // cont is also counted in the block above, twice a frame in all, so against 10 the change
        // comes a little over five seconds after the last kill.
        if (cont > 0)
        {
            cont += Time.deltaTime;

            if (cont > 10)
            {
                TotalControl.GetComponent<GameController>().ChangeLevel();
            }
        }

	}

    /// <summary>
    /// Frees one spawn slot for every kill. A counter tick is queued only while shown plus queued
    /// kills are below MaximoEnemigos.
    /// </summary>
    public void RegistrarMuerteMoto()
    {
        motoCount--;
        if (sumar + IncrCont < MaximoEnemigos)
            IncrCont++;
    }

    public void KillAll()
    {
        // With the default SendMessage options, an Enemy-tagged object that has no KillMotoEnemy
        // method logs an error.
        GameObject[] Enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < Enemies.Length; i++)
        {
            Enemies[i].SendMessage("KillMotoEnemy");
        }
    }

    /// <summary>
    /// Toggles the pause. Time scale 0 freezes every deltaTime timer in Update. The string argument
    /// is not read.
    /// </summary>
    public void Pausa(string algo)
    {
        if (!pause)
        {
            pause = true;

            Time.timeScale = 0;
            BotonesDerecho.SetActive(false);
            Joystick.SetActive(false);
            PausaMenu.SetActive(true);
        }
        else
        {
            pause = false;

            Time.timeScale = 1;
            BotonesDerecho.SetActive(true);
            Joystick.SetActive(true);
            PausaMenu.SetActive(false);
        }

    }

    /// <summary>
    /// Same toggle as Pausa, but with no parameter.
    /// </summary>
    public void Pausando()
    {
        if (!pause)
        {
            pause = true;

            Time.timeScale = 0;
            BotonesDerecho.SetActive(false);
            Joystick.SetActive(false);
            PausaMenu.SetActive(true);
        }
        else
        {
            pause = false;

            Time.timeScale = 1;
            BotonesDerecho.SetActive(true);
            Joystick.SetActive(true);
            PausaMenu.SetActive(false);
        }

    }


    public void RegresarMenuPrincipal()
    {
        // Time scale goes back to 1 before leaving, so the menu does not start frozen by a pause.
        Time.timeScale = 1;
        TotalControl.GetComponent<GameController>().ReturnMainMenu();
    }
}
