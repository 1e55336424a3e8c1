// The host's part: builds each level from game objects and components the way its Unity scene
// holds them, with blank placeholder art (sprites, materials and clips with no content).
using UnityEngine;
using UnityEngine.UI;

/// <summary>What a built first level holds, for the host to drive and read.</summary>
public class Level1
{
    /// <summary>
    /// The GameController that is kept across scenes. Total looks for an existing one by its
    /// TotalController tag before making a new one.
    /// </summary>
    public GameController total;
    public ControlNivel level;
    public CameraFollow camera;
    public PlayerControl player;
    public GameObject punchBox;
    public GameObject kickBox;
    public GameObject stick;
    /// <summary>
    /// The enemy template. The level's Enemigos hold clones of it, and ControlNivel.EnemigoBase
    /// points back at it.
    /// </summary>
    public GameObject enemyPrefab;
}

/// <summary>What a built motorcycle level holds.</summary>
public class MotoLevel
{
    public ControlNivelMoto level;
    public GameObject bulletPrefab;
}

public static class Scenes
{
    /// <summary>
    /// Makes a bare object with the given tag at (x, y, 0) and then attaches it to parent if one is
    /// given. The tag defaults to Untagged.
    /// </summary>
    public static GameObject Obj(string name, float x = 0, float y = 0, string tag = "Untagged", GameObject parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y, 0);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>A prefab with only a blank sprite: dust, sounds, effects, tiles.</summary>
    static GameObject Blank(string name)
    {
        GameObject go = Host.Prefab(name);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite();
        return go;
    }

    /// <summary>
    /// Makes a child box tagged with the attack's name ("Punch" or "Kick") and named like PunchBox,
    /// one unit right of its owner at the owner's height. For the player at (0, -2), both boxes sit
    /// at (1, -2). Ninja_Motorcycle_IA checks the tag in OnTriggerEnter2D, and Program looks the
    /// box up by name.
    /// </summary>
    static GameObject Hitbox(string tag, GameObject owner)
    {
        GameObject box = Obj(tag + "Box", owner.transform.position.x + 1, owner.transform.position.y, tag, owner);
        box.AddComponent<BoxCollider2D>();
        return box;
    }

    /// <summary>
    /// Reuses a GameController already tagged TotalController, so building a second level does not
    /// add another one. GameController.Awake marks its object to survive scene loads.
    /// </summary>
    static GameController Total()
    {
        GameObject total = GameObject.FindGameObjectWithTag("TotalController");
        if (total == null)
            return Obj("TotalController", tag: "TotalController").AddComponent<GameController>();
        return total.GetComponent<GameController>();
    }

    /// <summary>
    /// The camera sits at z = -10, in front of the z = 0 plane the level is built on. CameraFollow,
    /// added only when follow is true, finds the Player by tag in its Start.
    /// </summary>
    public static GameObject Camera(bool follow)
    {
        GameObject cam = Obj("Main Camera", tag: "MainCamera");
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        if (follow)
            cam.AddComponent<CameraFollow>();
        cam.AddComponent<CameraTo3D>();
        return cam;
    }

    /// <summary>The first level: player at (0, -2) in a stage band from -4 to -1, tiles, two enemies.</summary>
    public static Level1 BuildLevel1()
    {
        var l = new Level1();
        l.total = Total();

        GameObject levelObj = Obj("LevelController", tag: "LevelController");
        levelObj.AddComponent<AudioSource>();

        l.camera = Camera(true).GetComponent<CameraFollow>();

        GameObject player = Obj("Player", 0, -2, "Player");
        // The first state played on layer 0 becomes its entry state, which is the one
        // Animator.Rebind returns to.
        player.AddComponent<Animator>().Play("standing", 0);
        player.AddComponent<AudioSource>();
        player.AddComponent<SpriteRenderer>().sprite = new Sprite();
        player.AddComponent<BoxCollider2D>();
        l.punchBox = Hitbox("Punch", player);
        l.kickBox = Hitbox("Kick", player);
        l.player = player.AddComponent<PlayerControl>();
        // ground is set to the player's starting y.
        l.player.ground = -2;
        l.player.JumpDust = Blank("JumpDust");
        l.player.FallDust = Blank("FallDust");
        l.player.FallDust2 = Blank("FallDust2");
        l.player.Dash = Blank("Dash");
        l.player.SuperEffect = Blank("SuperEffect");
        l.player.DamageSounds = new[] { Blank("DamageSound") };
        l.player.LandSound = Blank("LandSound");
        l.player.FallSound = Blank("FallSound");
        l.player.DeathSound = new AudioClip();
        l.player.HurtSound = new[] { new AudioClip() };
        for (int i = 0; i < 4; i++)
            l.player.sonidosGolpes[i] = new AudioClip();

        l.stick = Obj("Joystick");
        // A 200 by 200 pixel stick area with its corner at (40, 40). Joystick measures a touch
        // from the centre (140, 140) over half the size, so a touch at (190, 140) gives movimiento
        // (0.5, 0). A touch at (300, 140) falls outside the area and gives zero.
        l.stick.AddComponent<GUITexture>().pixelInset = new Rect(40, 40, 200, 200);
        l.stick.AddComponent<Joystick>();

        Obj("EnergyBar").AddComponent<SpriteRenderer>();
        Obj("HUD").AddComponent<PlayerEnergy>();

        GameObject coin = Host.Prefab("Coin");
        coin.AddComponent<SpriteRenderer>();
        coin.AddComponent<BoxCollider2D>();
        DineroComportamiento dinero = coin.AddComponent<DineroComportamiento>();
        dinero.DineroASumar = 1;
        dinero.CoinFX = Blank("CoinFX");

        l.enemyPrefab = Host.Prefab("Enemy", "Enemy");
        // Played before cloning: Animator.Clone copies the states and entry states, so enemy
        // clones made through it start in standing as well.
        l.enemyPrefab.AddComponent<Animator>().Play("standing", 0);
        l.enemyPrefab.AddComponent<SpriteRenderer>();
        l.enemyPrefab.AddComponent<AudioSource>();
        l.enemyPrefab.AddComponent<BoxCollider2D>();
        ControladorEnemigo enemigo = l.enemyPrefab.AddComponent<ControladorEnemigo>();
        enemigo.Monedas = new[] { coin };
        enemigo.FallDust = Blank("EnemyFallDust");
        enemigo.FallSound = Blank("EnemyFallSound");
        Suit_Purple_IA ia = l.enemyPrefab.AddComponent<Suit_Purple_IA>();
        // The enemy AI gets the same stage band as the level, -4 to -1 in y.
        ia.limiteSuperiorEscenario = -1;
        ia.limiteInferiorEscenario = -4;

        l.level = levelObj.AddComponent<ControlNivel>();
        ControlNivel level = l.level;
        level.limiteSuperiorEscenario = -1;
        level.limiteInferiorEscenario = -4;
        level.Joystick = l.stick;
        level.SBoton = Obj("SBoton");
        // SBoton and DeathMenu start hidden. GameController.ShowDeathMenu later shows DeathMenu
        // through the ControlNivel on the LevelController-tagged object.
        level.SBoton.SetActive(false);
        level.DeathMenu = Obj("DeathMenu");
        level.DeathMenu.SetActive(false);
        level.BaseForegrounds = Blank("Foreground");
        level.BaseBackground = Blank("Background");
        level.Bacgroundsfather = Obj("Backgrounds");
        level.Foregrounds = new GameObject[4];
        level.Backgrounds = new GameObject[4];
        // Each layer gets four tiles, spaced one tile width apart and centred on x = 0.
        // Foregrounds sit at -30.675, -10.225, 10.225 and 30.675 (width 20.45) at y = 0.
        // Backgrounds sit at -29.565, -9.855, 9.855 and 29.565 (width 19.71) at y = 1.
        for (int i = 0; i < 4; i++)
        {
            level.Foregrounds[i] = Object.Instantiate(level.BaseForegrounds, new Vector3(-30.675f + 20.45f * i, 0, 0), Quaternion.identity);
            level.Foregrounds[i].transform.parent = levelObj.transform;
            level.Backgrounds[i] = Object.Instantiate(level.BaseBackground, new Vector3(-29.565f + 19.71f * i, 1, 0), Quaternion.identity);
            level.Backgrounds[i].transform.parent = level.Bacgroundsfather.transform;
        }
        // Enemy 1 starts at the spawner at (7, -2) and enemy 2 at the one at (-7, -2.5).
        level.EnemySpawner = new[] { Obj("EnemySpawner", 7, -2), Obj("EnemySpawner", -7, -2.5f) };
        level.EnemigoBase = l.enemyPrefab;
        level.Enemigos = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            Vector3 spawn = level.EnemySpawner[i].transform.position;
            // Each clone takes its spawner's x and y, with z equal to its index, 0 or 1.
            level.Enemigos[i] = Object.Instantiate(l.enemyPrefab, new Vector3(spawn.x, spawn.y, i), Quaternion.identity);
            level.Enemigos[i].GetComponent<ControladorEnemigo>().controlador = levelObj;
            // numeroEnemigo and direccion count from 1, so enemy 1 is Enemigos[0].
            level.Enemigos[i].GetComponent<ControladorEnemigo>().numeroEnemigo = i + 1;
            level.Enemigos[i].GetComponent<Suit_Purple_IA>().controlador = levelObj;
            level.Enemigos[i].GetComponent<Suit_Purple_IA>().direccion = i + 1;
        }
        return l;
    }

    /// <summary>
    /// The motorcycle level: the level controller with its prefabs (stick, buttons, default rider,
    /// bars, three riders, helicopter), five movement indicators, two rider generators, the pause
    /// menu and the kill counter.
    /// </summary>
    public static MotoLevel BuildMoto()
    {
        // Reuses or creates the kept GameController and adds a camera that does not follow.
        var m = new MotoLevel();
        Total();
        Camera(false);

        GameObject levelObj = Obj("LevelController", tag: "LevelController");

        GameObject stick = Host.Prefab("JoystickMoto");
        GUITexture texture = stick.AddComponent<GUITexture>();
        texture.pixelInset = new Rect(40, 40, 200, 200);
        // The stick texture starts hidden. JoystickMoto reads the rider found by its FindPlayer,
        // and while that rider's control is disabled it keeps movimiento at zero and the texture
        // hidden.
        texture.enabled = false;
        stick.AddComponent<JoystickMoto>();

        GameObject buttons = Host.Prefab("HUD_ControlesMovil");
        buttons.SetActive(false);
        buttons.AddComponent<HUD_ControlesMovil>().botonRight = Obj("BotonesDerecho", parent: buttons);

        // The rider template, tagged Player, starts at (-3, -2) with its control disabled and the
        // same -4..-1 band. The control reads its stick through GetJoystick, so that must be set
        // before the control runs.
        GameObject rider = Host.Prefab("Rider", "Player");
        rider.transform.position = new Vector3(-3, -2, 0);
        rider.AddComponent<Animator>().Play("Ride", 0);
        rider.AddComponent<SpriteRenderer>().sprite = new Sprite();
        rider.AddComponent<BoxCollider2D>();
        // This rider's PunchBox child sits at (-2, -2).
        Hitbox("Punch", rider);
        PlayerMotorcycleControl control = rider.AddComponent<PlayerMotorcycleControl>();
        control.enabled = false;
        control.limiteSuperiorEscenario = -1;
        control.limiteInferiorEscenario = -4;

        GameObject[] ninjas = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Three rider templates, each tagged Enemy and given its own Ninja_Motorcycle_IA.
            ninjas[i] = Host.Prefab("Ninja" + i, "Enemy");
            ninjas[i].AddComponent<Animator>();
            ninjas[i].AddComponent<SpriteRenderer>();
            ninjas[i].AddComponent<BoxCollider2D>();
            ninjas[i].AddComponent<Ninja_Motorcycle_IA>();
        }

        GameObject hit = Obj("Hit");
        hit.AddComponent<Animator>();

        ControlNivelMoto level = m.level = levelObj.AddComponent<ControlNivelMoto>();
        level.prefabjoystick = stick;
        level.prefabButtons = buttons;
        level.defaulPlayer = rider;
        level.BarrasPersonaje = Blank("BarrasPersonaje");
        level.IndicadoresMovimiento = new GameObject[5];
        for (int i = 0; i < 5; i++)
            level.IndicadoresMovimiento[i] = Obj("IndicadorMovimiento", -6 + 3 * i, -1 - 0.75f * i);
        level.EnemyNinjas = ninjas;
        // One generator sits 12 units to each side, at y = -2.5.
        level.NinjaGenerator = new[] { Obj("NinjaGenerator", -12, -2.5f), Obj("NinjaGenerator", 12, -2.5f) };
        level.Helicoptero = Blank("Helicoptero");
        level.MaximoEnemigos = 5;
        level.PausaMenu = Obj("PausaMenu");
        level.PausaMenu.SetActive(false);
        level.Hit = hit.AddComponent<Text>();
        // Program prints this word next to the NumberC count whenever the count changes.
        level.Hit.text = "KILL";
        level.NumberC = Obj("NumberC").AddComponent<Text>();
        level.Splat = Obj("Splat").AddComponent<Image>();

        m.bulletPrefab = Host.Prefab("BulletTruck");
        m.bulletPrefab.AddComponent<BoxCollider2D>();
        m.bulletPrefab.AddComponent<BulletTruckControl>().explosion = Blank("Explosion");
        return m;
    }
}
