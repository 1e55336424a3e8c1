/*
 * Drives the motorcycle level through whole frames and checks its behaviour from outside: rider
 * movement and attacks, timed enemy and helicopter spawns, the kill counter and the win, pause,
 * and truck shots. Each test starts from Build, which resets the host, fixes the random seed and
 * builds the scene, so spawn timings repeat and exact frame counts can be asserted. Input is faked
 * through Input.Set and Input.SetTouches before frames run. Collisions are simulated by sending
 * OnTriggerEnter2D straight to an object with the collider it should see.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The motorcycle level, built as the example builds it, run through the frame loop.</summary>
public class MotoTests
{
    /// <summary>
    /// Runs the given number of frames after building, so the default of one frame lets Start run
    /// before a test looks at the level; passing zero leaves every timer at its starting point for
    /// tests that count spawn frames themselves.
    /// </summary>
    static MotoLevel Build(int frames = 1, int maximo = 5)
    {
        Host.Reset(2);
        // A fixed seed makes the random spawn delays the same on every run, which the exact frame
        // counts in the spawn tests depend on.
        UnityEngine.Random.InitState(5);
        MotoLevel m = Scenes.BuildMoto();
        m.level.MaximoEnemigos = maximo;
        Frames(frames);
        return m;
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            Host.Frame();
    }

    static GameObject Rider { get { return GameObject.FindGameObjectWithTag("Player"); } }

    static GameObject[] Ninjas { get { return GameObject.FindGameObjectsWithTag("Enemy"); } }

    /// <summary>
    /// Fakes a punch landing by handing the ninja the PunchBox collider, as if it had entered the
    /// ninja's trigger.
    /// </summary>
    static void PunchNinja(GameObject ninja)
    {
        ninja.SendMessage("OnTriggerEnter2D", GameObject.Find("PunchBox").GetComponent<Collider2D>());
    }

    [Fact]
    public void StartCreatesTheControlsAndBarsEnablesTheDefaultRiderAndHidesTheCounter()
    {
        MotoLevel m = Build();
        GameObject rider = Rider;
        Assert.Equal("Rider(Clone)", rider.name);
        Assert.True(rider.GetComponent<PlayerMotorcycleControl>().enabled);
        Assert.Same(m.level.transform, rider.transform.parent);
        Assert.True(m.level.Joystick.GetComponent<GUITexture>().enabled);
        Assert.True(GameObject.Find("HUD_ControlesMovil(Clone)").activeSelf);
        Assert.Same(GameObject.Find("HUD_ControlesMovil(Clone)").transform, GameObject.Find("BotonesDerecho").transform.parent);
        Assert.True(GameObject.Find("BarrasPersonaje(Clone)"));
        Assert.Equal(0, m.level.Hit.alpha);
        Assert.Equal(0, m.level.NumberC.alpha);
        Assert.Equal(0, m.level.Splat.alpha);

        // Unity keeps only root objects across loads with DontDestroyOnLoad, so the rider is
        // unparented first; the second BuildMoto must then reuse this rider rather than add a
        // second one.
        rider.transform.parent = null;
        Object.DontDestroyOnLoad(rider);
        GameObject.FindGameObjectWithTag("TotalController").GetComponent<GameController>().ChangeLevel();
        Frames(1);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Scenes.BuildMoto();
        Frames(1);
        Assert.Same(rider, Rider);
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
    }

    [Fact]
    public void TheRiderMovesWithKeysAndStickInsideTheStageAndAttacks()
    {
        Build();
        GameObject rider = Rider;
        PlayerMotorcycleControl control = rider.GetComponent<PlayerMotorcycleControl>();
        // Holding Vertical up for five frames moves the rider to y = -1.6, and ground follows y;
        // after twenty more frames ground stops between -1 and -0.9, the top of the stage.
        Input.Set("Vertical", 1);
        Frames(5);
        Assert.Equal(-1.6f, rider.transform.position.y, 3);
        Assert.Equal(rider.transform.position.y, control.ground);
        Frames(20);
        Assert.InRange(control.ground, -1f, -0.9f);
        Input.Set("Vertical", 0);

        // A touch on the stick for eleven frames moves the rider to about x = -2.2, that is 0.8 to
        // the right of -3.
        Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(230, 140) });
        Frames(11);
        Assert.Equal(-3 + 0.8f, rider.transform.position.x, 1);

        Input.Set("Punch", 1);
        Input.Set("Kick", 1);
        Frames(1);
        Assert.True(rider.GetComponent<Animator>().GetBool("Punch"));
        Assert.True(rider.GetComponent<Animator>().GetBool("Kick"));
    }

    [Fact]
    public void RidersSpawnOnTheTimerAtMostFourAtATimeAndRideBetweenTheIndicators()
    {
        // Nothing spawns in the first 55 frames and one ninja exists by frame 65.
        MotoLevel m = Build(0);
        Frames(55);
        Assert.Empty(Ninjas);
        Frames(10);
        GameObject ninja = Assert.Single(Ninjas);
        Ninja_Motorcycle_IA ia = ninja.GetComponent<Ninja_Motorcycle_IA>();
        Assert.Equal(m.level.IndicadoresMovimiento, ia.InidicadorMovimiento);
        // The prefabs have no first indicator set, so the indicators the spawned ninja holds come
        // from the level at spawn time.
        Assert.All(m.level.EnemyNinjas, p => Assert.Null(p.GetComponent<Ninja_Motorcycle_IA>().InidicadorMovimiento[0]));

        int reached = 0;
        Vector3 last = ninja.transform.position;
        for (int i = 0; i < 1500; i++)
        {
            Host.Frame();
            Assert.InRange(Ninjas.Length, 0, 4);
            // i counts from frame 66, so these checks fall 291 and 331 frames after building.
            if (i == 290)
                Assert.Single(Ninjas);
            if (i == 330)
                Assert.Equal(2, Ninjas.Length);
            // An arrival counts only on the frame the ninja lands on an indicator's exact position
            // after being elsewhere, so waiting on one indicator counts once.
            if (System.Array.Exists(m.level.IndicadoresMovimiento, g => g.transform.position == ninja.transform.position) && ninja.transform.position != last)
                reached++;
            last = ninja.transform.position;
        }
        Assert.Equal(4, Ninjas.Length);
        Assert.True(reached >= 2, "indicators reached " + reached);
        Assert.True(GameObject.Find("Helicoptero(Clone)"));
    }

    [Fact]
    public void AHelicopterComesEveryNineToFourteenSeconds()
    {
        Build(0);
        // The frame counts bracket the window named in the test: no helicopter in the first 449
        // frames, and one by frame 701.
        Frames(449);
        Assert.Null(GameObject.Find("Helicoptero(Clone)"));
        Frames(252);
        Assert.True(GameObject.Find("Helicoptero(Clone)"));
    }

    [Fact]
    public void ARiderHitAndKilledInTheSameFrameIsCountedOnceAndFreesOneSlot()
    {
        MotoLevel m = Build();
        for (int i = 0; i < 2000 && Ninjas.Length < 4; i++)
            Host.Frame();
        GameObject ninja = Ninjas[0];
        // Punch and kill arrive in the same frame; the counter must read 1, and for 600 more
        // frames the count must never pass four, so only one slot is freed.
        PunchNinja(ninja);
        ninja.SendMessage("KillMotoEnemy");
        Frames(1);
        Assert.False(ninja);
        Assert.Equal("1", m.level.NumberC.text);
        for (int i = 0; i < 600; i++)
        {
            Host.Frame();
            Assert.InRange(Ninjas.Length, 0, 4);
        }
    }

    [Fact]
    public void TheCounterShowsKillsThenFadesAndAtTheMaximumTheLevelIsWonAndChanges()
    {
        // With the maximum set to 2, the first punch shows the singular KILL and the second
        // reaches the maximum and wins.
        MotoLevel m = Build(1, 2);
        for (int i = 0; i < 2000 && Ninjas.Length < 3; i++)
            Host.Frame();
        PunchNinja(Ninjas[0]);
        Frames(1);
        Assert.Equal("KILL", m.level.Hit.text);
        Assert.Equal("1", m.level.NumberC.text);
        Assert.Equal(1, m.level.Splat.alpha);
        Assert.True(m.level.Hit.GetComponent<Animator>().GetBool("Move"));
        // Thirty-one frames are enough for the KILL text to fade back to alpha 0.
        Frames(31);
        Assert.Equal(0, m.level.Hit.alpha);

        PunchNinja(Ninjas[0]);
        Frames(2);
        Assert.Equal("KILLS", m.level.Hit.text);
        Assert.Equal("2", m.level.NumberC.text);
        Assert.Empty(Ninjas);
        // Winning clears the ninjas and takes control away: rider script and collider off, stick
        // hidden and its movement zeroed.
        Assert.False(Rider.GetComponent<PlayerMotorcycleControl>().enabled);
        Assert.False(Rider.GetComponent<BoxCollider2D>().enabled);
        Assert.False(m.level.Joystick.GetComponent<GUITexture>().enabled);
        Assert.Equal(Vector2.zero.x, m.level.Joystick.GetComponent<Joystick>().movimiento.x);

        // The win passes through build index 2 about 245 frames later and reaches index 3 within
        // ten more.
        Frames(245);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Frames(10);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void PauseFreezesTimeAndSwapsTheControlsForTheMenuAndTheMenuReturnsToTheMainMenu()
    {
        MotoLevel m = Build();
        GameObject right = GameObject.Find("BotonesDerecho");
        Input.Set("Pausa", 1);
        Frames(1);
        Input.Set("Pausa", 0);
        Assert.Equal(0, Time.timeScale);
        Assert.False(right.activeSelf || m.level.Joystick.activeSelf);
        Assert.True(m.level.PausaMenu.activeSelf);
        // At time scale 0 the spawn timer does not advance, so 600 frames bring no ninja.
        Frames(600);
        Assert.Empty(Ninjas);

        m.level.Pausando();
        Assert.Equal(1, Time.timeScale);
        Assert.True(right.activeSelf && m.level.Joystick.activeSelf);
        Assert.False(m.level.PausaMenu.activeSelf);

        // After calling Pausa, RegresarMenuPrincipal must leave time scale at 1 and load build
        // index 0.
        m.level.Pausa("Algo");
        m.level.RegresarMenuPrincipal();
        Frames(1);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ATruckShotFliesAtTheRiderAndExplodesOnlyInTheLaneItWasFiredAt()
    {
        MotoLevel m = Build();
        GameObject rider = Rider;
        GameObject shot = Object.Instantiate(m.bulletPrefab, new Vector3(5, 1, 0), Quaternion.identity);
        // Both shots start at (5, 1), up and to the right of the rider; after one frame they face
        // left, have moved left and down toward it, and are tilted.
        GameObject miss = Object.Instantiate(m.bulletPrefab, new Vector3(5, 1, 0), Quaternion.identity);
        Frames(1);
        Assert.Equal(-1, shot.transform.localScale.x);
        Assert.True(shot.transform.position.x < 5 && shot.transform.position.y < 1);
        Assert.NotEqual(0, shot.transform.rotation.z);

        shot.SendMessage("OnTriggerEnter2D", rider.GetComponent<Collider2D>());
        Frames(1);
        Assert.False(shot);
        Assert.Same(m.level.transform, GameObject.Find("Explosion(Clone)").transform.parent);

        // The rider moves up for two frames before the second shot touches it, so that shot is no
        // longer in its lane, survives the trigger and is gone only later.
        Input.Set("Vertical", 1);
        Frames(2);
        miss.SendMessage("OnTriggerEnter2D", rider.GetComponent<Collider2D>());
        Frames(1);
        Assert.True(miss);
        Frames(150);
        Assert.False(miss);
    }
}
