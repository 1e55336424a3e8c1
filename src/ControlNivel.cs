using UnityEngine;

/// <summary>
/// Scrolling scenery for the first level: four foreground and four background tiles are kept in
/// left-to-right order and shifted by one whenever the player passes the second or third tile. It
/// also respawns two enemy slots three seconds after they are flagged.
/// </summary>
public class ControlNivel : MonoBehaviour {

    public GameObject[] EnemySpawner;
    public GameObject[] Enemigos; //Arreglo de enemigos que se hara ceros en cuanto cierta condicion se cumpla
    public GameObject EnemigoBase;
    public GameObject player;
    public GameObject[] Foregrounds;
    public GameObject[] Backgrounds;
    public GameObject BaseBackground;
    public GameObject BaseForegrounds;
    public bool revivir1;
    public bool revivir2;
    public GameObject Bacgroundsfather;
    public bool ActivarModoJefePrueba;

    public float limiteSuperiorEscenario;
    public float limiteInferiorEscenario;

    public int numeroTotalEnemigos;
    public int numMindeEnemigos;
    public int numMaxdeEnemigos;

    public int ContadorPiso;
    bool modoJefe;

    public GameObject Joystick;
    public GameObject SBoton;
    public GameObject DeathMenu;

    private int muertes;
    private int combo;
    private int maximoCombo;

    private float contar1;
    private float contar2;

    private GameObject camera;

    // Use this for initialization
    void Start()
    {
        GetComponent<AudioSource>().Play();

        player = GameObject.FindGameObjectWithTag("Player");
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        player.GetComponent<PlayerControl>().GetJoystick(Joystick);

        // The camera starts bounded between the leftmost and rightmost foreground tiles, so
        // Foregrounds must hold four entries ordered by x.
        camera.GetComponent<CameraFollow>().minXAndY.x = Foregrounds[0].transform.position.x;
        camera.GetComponent<CameraFollow>().maxXAndY.x = Foregrounds[3].transform.position.x;


        // ContadorPiso counts how many times a new right tile has been added past the camera
        // limit; the limit keeps following only while it stays below 3.
        ContadorPiso = 1;
    }

    // Update is called once per frame
    void Update()
    {


        // Inspector switch for testing: runs permitirAvazar once, then clears itself so it does
        // not repeat every frame.
        if (ActivarModoJefePrueba)
        {
            permitirAvazar();
            ActivarModoJefePrueba = false;
        }

        // While in boss mode the tiles stop recycling, so the camera limits set by modoJefeStart
        // keep pointing at existing tiles.
        if (!modoJefe)
        {
            //Si el jugador rebasa el segundo fondo, quiere decir que esta ya muy desfasado del escenario actual, por lo que hay que cambiarlo
            if (player.transform.position.x < Foregrounds[1].transform.position.x)
            {
                //Destruimos el último, y restauramos los otro a la par del nuevo fondo que creemos
                Destroy(Foregrounds[3]);

                Foregrounds[3] = Foregrounds[2];
                Foregrounds[2] = Foregrounds[1];
                Foregrounds[1] = Foregrounds[0];

                //Instanciamos el nuevo fondo a la par del siguiente
                Foregrounds[0] = Instantiate(BaseForegrounds, new Vector3(Foregrounds[1].transform.position.x - 20.45f, Foregrounds[1].transform.position.y, 0), Quaternion.identity);
                Foregrounds[0].transform.parent = gameObject.transform;

            }


            // Mirror case: walking right drops the leftmost tile and appends one tile width to the
            // right of the last one.
            if (player.transform.position.x > Foregrounds[2].transform.position.x)
            {
                //Destruimos el último, y restauramos los otro a la par del nuevo fondo que creemos
                Destroy(Foregrounds[0]);

                Foregrounds[0] = Foregrounds[1];
                Foregrounds[1] = Foregrounds[2];
                Foregrounds[2] = Foregrounds[3];

           
             
                //Instanciamos el nuevo fondo a la par del anterior
                Foregrounds[3] = Instantiate(BaseForegrounds, new Vector3(Foregrounds[2].transform.position.x + 20.45f, Foregrounds[2].transform.position.y, 0), Quaternion.identity);
                Foregrounds[3].transform.parent = gameObject.transform;

                //Mientras esten en los primeros dos lugares voy a aumentar la limitante de la camara
                if (camera.GetComponent<CameraFollow>().maxXAndY.x < Foregrounds[3].transform.position.x)
                {
                    ContadorPiso++;
                }

                if (ContadorPiso < 3)
                {
                    camera.GetComponent<CameraFollow>().maxXAndY.x = Foregrounds[3].transform.position.x;
                }

            }

            //Si el jugador rebasa el segundo fondo, quiere decir que esta ya muy desfasado del escenario actual, por lo que hay que cambiarlo
            if (player.transform.position.x < Backgrounds[1].transform.position.x)
            {
                //Destruimos el último, y restauramos los otro a la par del nuevo fondo que creemos
                Destroy(Backgrounds[3]);

                Backgrounds[3] = Backgrounds[2];
                Backgrounds[2] = Backgrounds[1];
                Backgrounds[1] = Backgrounds[0];




                //Instanciamos el nuevo fondo a la par del siguiente
                Backgrounds[0] = Instantiate(BaseBackground, new Vector3(Backgrounds[1].transform.position.x - 19.71f, Backgrounds[1].transform.position.y, 0), Quaternion.identity);
                Backgrounds[0].transform.parent = Bacgroundsfather.transform;





            }

            if (player.transform.position.x > Backgrounds[2].transform.position.x)
            {
                //Destruimos el último, y restauramos los otro a la par del nuevo fondo que creemos
                Destroy(Backgrounds[0]);

                Backgrounds[0] = Backgrounds[1];
                Backgrounds[1] = Backgrounds[2];
                Backgrounds[2] = Backgrounds[3];



                //Instanciamos el nuevo fondo a la par del anterior
                Backgrounds[3] = Instantiate(BaseBackground, new Vector3(Backgrounds[2].transform.position.x + 19.71f, Backgrounds[2].transform.position.y, 0), Quaternion.identity);
                Backgrounds[3].transform.parent = Bacgroundsfather.transform;

            }
        }





        //Revivir enemigo espeficico
        if (revivir1)
        {
            // The timer only runs while the flag is set and is reset to zero on respawn, so each
            // revival waits a full 3 seconds.
            contar1 += Time.deltaTime;
            if (contar1 > 3)
            {
                Enemigos[0] = Instantiate(EnemigoBase, new Vector3(EnemySpawner[0].transform.position.x, EnemySpawner[0].transform.position.y, 0), Quaternion.identity);
                Enemigos[0].transform.parent = gameObject.transform;
                
                // The controller reference and enemy number must be set before the enemy's first
                // Start or FixedUpdate, which is why they are assigned right after Instantiate.
                Enemigos[0].GetComponent<ControladorEnemigo>().controlador = gameObject;

                Enemigos[0].GetComponent<Suit_Purple_IA>().controlador = gameObject;
                Enemigos[0].GetComponent<Suit_Purple_IA>().direccion = 1;
                Enemigos[0].GetComponent<ControladorEnemigo>().numeroEnemigo = 1;
                contar1 = 0;
                revivir1 = false;
            }
        }
            
            
        //Revivir enemigo espeficico
        if(revivir2)
        {
            contar2 += Time.deltaTime;
            if (contar2 > 3)
            {
                // This slot spawns at z=1, while slot 0 spawns at z=0.
                Enemigos[1] = Instantiate(EnemigoBase, new Vector3(EnemySpawner[1].transform.position.x, EnemySpawner[1].transform.position.y, 1 ), Quaternion.identity);
                Enemigos[1].transform.parent = gameObject.transform;

                Enemigos[1].GetComponent<ControladorEnemigo>().controlador = gameObject;

                Enemigos[1].GetComponent<Suit_Purple_IA>().controlador = gameObject;
                Enemigos[1].GetComponent<Suit_Purple_IA>().direccion = 2;
                Enemigos[1].GetComponent<ControladorEnemigo>().numeroEnemigo = 2;
                contar2 = 0;
                revivir2 = false;
            }
        }

    }

    /// <summary>
    /// Opens the camera window to the span between the second and third tiles and resets
    /// ContadorPiso to 0, so the right limit follows new tiles again for the next two steps.
    /// </summary>
    public void permitirAvazar()
    {
        camera.GetComponent<CameraFollow>().minXAndY.x = Foregrounds[1].transform.position.x;
        camera.GetComponent<CameraFollow>().maxXAndY.x = Foregrounds[2].transform.position.x;
        ContadorPiso =  0;
    }

    /// <summary>
    /// Locks both camera limits to the last tile and freezes tile recycling.
    /// </summary>
    public void modoJefeStart()
    {
        camera.GetComponent<CameraFollow>().maxXAndY.x = Foregrounds[3].transform.position.x;
        camera.GetComponent<CameraFollow>().minXAndY.x = Foregrounds[3].transform.position.x;

        modoJefe = true;
    }

    /// <summary>
    /// Counts the kill and flags enemy 1 or 2 to come back at its spawner.
    /// </summary>
    public void MuerteEnemigo(int numeroEnemigo, int numeroEnArreglo, int NumeroEnEscenario)
    {
        muertes++;
        if (numeroEnemigo == 1)
            revivir1 = true;
        else if (numeroEnemigo == 2)
            revivir2 = true;
    }

    public int ReturnMaximoMuertes()
    {
        return muertes;
    }

    public void ContadorIncrementar()
    {
        combo++;
        if (combo > maximoCombo)
            maximoCombo = combo;
    }

    public void DamageContadorReset()
    {
        combo = 0;
    }

    public int ReturnMaximoCombo()
    {
        return maximoCombo;
    }

    /// <summary>
    /// Takes one of the GameController's lives.
    /// </summary>
    public void ReducirVida()
    {
        GameObject.FindGameObjectWithTag("TotalController").GetComponent<GameController>().vidas--;
    }

    public void ActivateSBoton()
    {
        SBoton.SetActive(true);
    }

    public void DeactivateSBoton()
    {
        SBoton.SetActive(false);
    }
}
