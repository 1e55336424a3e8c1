/*
 * Builds the first level through the shared scene builder and drives it with the host's frame
 * loop; each frame is 0.02 seconds, so 50 frames make one second of game time. Physics is not
 * simulated: trigger and collision messages are delivered by hand through SendMessage, and input
 * is set on the host side before the frames that should see it. Every test starts from Host.Reset,
 * which empties the static scene, so the tests depend on running one at a time. Assertions then
 * read positions, animator flags and counters after a known number of frames.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The first level, built as the example builds it, run through the frame loop.</summary>
public class Level1Tests
{
    /// <summary>
    /// frames defaults to 1; Build(0) returns before any frame has run, so a test can change fields
    /// such as kickModifier before the behaviours' Start runs.
    /// </summary>
    static Level1 Build(int frames = 1, int dificultad = 1)
    {
        // Clears every object, including kept ones, and makes build index 1 the active scene, so
        // nothing leaks in from an earlier test.
        Host.Reset(1);
        // A fixed seed makes any random wandering or spawning repeat the same way on each run.
        UnityEngine.Random.InitState(3);
        Level1 l = Scenes.BuildLevel1();
        // Set before the frames below run, so the difficulty is in place when the level first
        // starts.
        l.total.Dificultad = dificultad;
        Frames(frames);
        return l;
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            Host.Frame();
    }

    /// <summary>The physics reports that collider touches target.</summary>
    static void Touch(GameObject target, GameObject collider, string message = "OnTriggerEnter2D")
    {
        // Called at once, outside any frame, with the default RequireReceiver option, so a target
        // without the method logs an error instead of failing. A collider object with no
        // Collider2D passes null.
        target.SendMessage(message, collider.GetComponent<Collider2D>());
    }

    static void Punch(Level1 l, GameObject enemy)
    {
        Touch(enemy, l.punchBox);
        // The extra frame lets the hit's effects run in Update and applies any destroys queued at
        // the end of the frame.
        Host.Frame();
    }

    static GameObject Collider(string tag)
    {
        GameObject go = Scenes.Obj(tag, tag: tag);
        // The BoxCollider2D gives Touch a non-null Collider2D to pass.
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    [Fact]
    public void HoldingRightMovesThePlayerAndTheCameraFollowsWithinItsLimits()
    {
        Level1 l = Build();
        Input.Set("Horizontal", 1);
        // 60 frames are 1.2 seconds of held input; the camera is expected to sit on the player's
        // x.
        Frames(60);
        float x = l.player.transform.position.x;
        Assert.Equal(4.72f, x, 2);
        Assert.Equal(x, l.camera.transform.position.x, 3);

        l.camera.maxXAndY.x = 2;
        // One frame after the limit is lowered, the camera is clamped to it even though the player
        // is further right.
        Frames(1);
        Assert.Equal(2, l.camera.transform.position.x);
    }

    [Fact]
    public void ATouchOnTheStickMovesThePlayerAndATouchOffItDoesNot()
    {
        Level1 l = Build();
        // The touch stays in place until replaced, and the stub screen is always 1280 by 720, so
        // these pixel positions always fall in the same place relative to the screen.
        Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(230, 190), phase = TouchPhase.Stationary });
        Frames(11);
        Assert.Equal(new Vector2(0.9f, 0.5f).x, l.stick.GetComponent<Joystick>().movimiento.x, 3);
        Assert.Equal(0.72f, l.player.transform.position.x, 2);
        Assert.Equal(-2 + 0.4f, l.player.transform.position.y, 2);

        Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(600, 190), phase = TouchPhase.Stationary });
        // Two frames let the player settle after the touch leaves the stick before x is sampled;
        // the next 10 frames must not move it.
        Frames(2);
        float x = l.player.transform.position.x;
        Frames(10);
        Assert.Equal(x, l.player.transform.position.x);
    }

    [Fact]
    public void AJumpRisesAndLandsBackOnItsGround()
    {
        Level1 l = Build();
        // Set takes effect for button-down on the next frame only, so the first of these 10 frames
        // sees the press and the rest see the button held.
        Input.Set("Jump", 1);
        Frames(10);
        Input.Set("Jump", 0);
        Assert.True(l.player.jump);
        Assert.True(l.player.transform.position.y > -1.5f);
        // Capped at 300 frames, six seconds, so a jump that never ends fails the assertion instead
        // of hanging.
        for (int i = 0; i < 300 && l.player.jump; i++)
            Host.Frame();
        Assert.False(l.player.jump);
        Assert.InRange(l.player.transform.position.y, -2.01f, -1.8f);
        // Copies are named with "(Clone)", and Find skips prefabs, so this only matches dust that
        // was actually spawned.
        Assert.True(GameObject.Find("JumpDust(Clone)") && GameObject.Find("FallDust(Clone)"));
    }

    [Fact]
    public void ADoubleTapRunsAtTwiceTheSpeedButTwoTapsTooFarApartWalk()
    {
        Level1 l = Build();
        Input.Set("Horizontal", 1);
        // Press for one frame, release for one frame, press again: the second press arrives 0.04
        // seconds after the first.
        Frames(1);
        Input.Set("Horizontal", 0);
        Frames(1);
        Input.Set("Horizontal", 1);
        Frames(2);
        float x = l.player.transform.position.x;
        Frames(10);
        // 1.6 units in 10 frames is 8 units per second; the walking case below expects 0.8, half
        // that.
        Assert.Equal(1.6f, l.player.transform.position.x - x, 3);
        Assert.True(l.player.GetComponent<Animator>().GetBool("Run"));

        l = Build();
        Input.Set("Horizontal", 1);
        Frames(1);
        Input.Set("Horizontal", 0);
        // 40 frames, 0.8 seconds, between the taps is expected to be too long for a double tap.
        Frames(40);
        Input.Set("Horizontal", 1);
        Frames(2);
        x = l.player.transform.position.x;
        Frames(10);
        Assert.Equal(0.8f, l.player.transform.position.x - x, 3);
    }

    [Fact]
    public void ActivateRunSpawnsOneDashMirroredOnlyWhenFacingLeft()
    {
        Level1 l = Build();
        l.player.transform.localScale = new Vector3(0.6f, 0.6f, 1);
        l.player.ActivateRun();
        // The second call, while already running, must not spawn a second dash.
        l.player.ActivateRun();
        Frames(1);
        // Dashes carry the default tag, so all untagged objects are fetched and filtered by the
        // clone name.
        GameObject[] dashes = System.Array.FindAll(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "Dash(Clone)");
        Assert.Single(dashes);
        Assert.Equal(1, dashes[0].transform.localScale.x);

        l.player.DeactivateRun();
        // A negative x scale makes the player face left, which should flip the dash to an x scale
        // of -1.
        l.player.transform.localScale = new Vector3(-0.6f, 0.6f, 1);
        l.player.ActivateRun();
        Frames(1);
        Assert.Contains(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "Dash(Clone)" && g.transform.localScale.x == -1);
    }

    [Fact]
    public void PunchAndKickKeysAndButtonsTriggerAttacksThatHurtAnEnemyInTheLaneOnly()
    {
        Level1 l = Build();
        l.total.kickModifier = 3;
        Animator anim = l.player.GetComponent<Animator>();
        Input.Set("Punch", 1);
        Frames(1);
        Assert.True(anim.GetBool("Punch"));
        l.player.golpeBoton("Kick");
        Assert.True(anim.GetBool("Kick"));

        // A second build without frames so kickModifier is set before Start; the frame that
        // follows starts the level with it.
        l = Build(0);
        l.total.kickModifier = 3;
        Frames(1);
        ControladorEnemigo inLane = l.level.Enemigos[0].GetComponent<ControladorEnemigo>();
        ControladorEnemigo outOfLane = l.level.Enemigos[1].GetComponent<ControladorEnemigo>();
        Punch(l, inLane.gameObject);
        // One punch takes 9 of the enemy's 100 health.
        Assert.Equal(91, inLane.vida);
        Touch(inLane.gameObject, l.kickBox);
        Host.Frame();
        // The kick takes 13.5 more with kickModifier at 3.
        Assert.Equal(91 - 13.5f, inLane.vida);
        Punch(l, outOfLane.gameObject);
        // An enemy outside the player's lane keeps its full 100.
        Assert.Equal(100, outOfLane.vida);
    }

    [Theory]
    [InlineData(0, 50, 0)]
    [InlineData(2, 200, 2)]
    [InlineData(7, 100, 1)]
    public void DifficultySetsEnemyHealthAndAnOutOfRangeOneIsResetToNormal(int dificultad, float vida, int after)
    {
        Level1 l = Build(1, dificultad);
        Assert.Equal(vida, l.level.Enemigos[0].GetComponent<ControladorEnemigo>().vida);
        Assert.Equal(after, l.total.Dificultad);
    }

    [Fact]
    public void UppercutLaunchesTheEnemySlamDrivesItDownAndRoundKickKnocksItOver()
    {
        Level1 l = Build();
        Animator player = l.player.GetComponent<Animator>();
        ControladorEnemigo enemy = l.level.Enemigos[0].GetComponent<ControladorEnemigo>();
        // Animator.Play forces the named state on layer 0, so the hit is handled as that attack
        // without running the attack input.
        player.Play("Uper", 0);
        Punch(l, enemy.gameObject);
        Frames(5);
        Assert.True(enemy.jump);
        float y = enemy.transform.position.y;
        Assert.True(y > -1.9f);

        player.Play("Slam", 0);
        Punch(l, enemy.gameObject);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Fall"));
        // The slam must push the airborne enemy at least 0.1 below the height reached after the
        // uppercut.
        Assert.True(enemy.transform.position.y < y - 0.1f);

        enemy = l.level.Enemigos[1].GetComponent<ControladorEnemigo>();
        // 150 frames, three seconds, before the round kick, with the second enemy as its target.
        Frames(150);
        player.Play("RoundKick", 0);
        Punch(l, enemy.gameObject);
        Frames(2);
        Assert.True(enemy.fall && enemy.jump);
    }

    [Fact]
    public void HitsInTheAirDuringSlamOrRoundKickDoNotFlinchTheEnemy()
    {
        Level1 l = Build();
        Animator player = l.player.GetComponent<Animator>();
        GameObject enemy = l.level.Enemigos[0];
        Animator anim = enemy.GetComponent<Animator>();
        player.Play("Uper", 0);
        // The uppercut first lifts the enemy into the air; the hits below all land while it is
        // airborne.
        Punch(l, enemy);

        player.Play("Uper 0", 0);
        Touch(enemy, l.punchBox);
        Assert.True(anim.GetBool("Danno"));
        player.Play("Slam 0", 0);
        Touch(enemy, l.kickBox);
        Assert.False(anim.GetBool("Danno"));

        player.Play("Uper 0", 0);
        // GolpeCabeza is sent with no argument, so the method receives null if it takes one.
        enemy.SendMessage("GolpeCabeza");
        Assert.True(anim.GetBool("Danno"));
        player.Play("RoundKick", 0);
        enemy.SendMessage("GolpeCabeza");
        Assert.False(anim.GetBool("Danno"));
    }

    [Fact]
    public void AnEnemyAtZeroDiesBlinksCountsDropsACoinAndComesBackAtItsSpawner()
    {
        Level1 l = Build();
        GameObject enemy = l.level.Enemigos[0];
        ControladorEnemigo ce = enemy.GetComponent<ControladorEnemigo>();
        // 12 punches of 9 would take 108 from 100; health is expected to stop at 0.
        for (int i = 0; i < 12; i++)
            Punch(l, enemy);
        Assert.Equal(0, ce.vida);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Death"));

        bool blinked = false;
        enemy.SendMessage("iniciarMuerte");
        // The loop ends as soon as the enemy is destroyed, since a destroyed object converts to
        // false; blinking is only sampled while it still exists.
        for (int i = 0; i < 100 && enemy; i++)
        {
            Host.Frame();
            blinked |= enemy && !enemy.GetComponent<SpriteRenderer>().enabled;
        }
        Assert.True(blinked);
        Assert.False(enemy);
        Assert.Equal(1, l.level.ReturnMaximoMuertes());
        Assert.True(GameObject.Find("Coin(Clone)"));
        Assert.True(l.level.revivir1);

        // Assert.Equal goes through Object.Equals, which treats two destroyed objects as equal, so
        // this holds while the slot still holds a destroyed enemy and no live one has replaced it
        // yet.
        Frames(145);
        Assert.Equal(enemy, l.level.Enemigos[0]);
        Frames(10);
        GameObject back = l.level.Enemigos[0];
        Assert.True(back);
        Assert.False(l.level.revivir1);
        Assert.Equal(100, back.GetComponent<ControladorEnemigo>().vida);
        Assert.Equal(1, back.GetComponent<ControladorEnemigo>().numeroEnemigo);
        // The revived enemy is expected back near its spawner, between x 6.5 and 7.5.
        Assert.InRange(back.transform.position.x, 6.5f, 7.5f);
    }

    [Fact]
    public void EnergyFillsByTheUpgradeStepShowsTheSuperButtonAndTheSuperEmptiesIt()
    {
        Level1 l = Build(0);
        l.total.superChargeModifier = 2;
        Frames(1);
        // 159 increases reach 198.75, so each adds 1.25 with superChargeModifier 2; the 160th
        // reaches the 200 cap.
        for (int i = 0; i < 159; i++)
            l.player.IncreaseEnergy();
        Assert.Equal(198.75f, l.player.energy);
        Assert.False(l.level.SBoton.activeSelf);
        // Below 200 the super must do nothing and leave the energy untouched.
        l.player.Super();
        Assert.Equal(198.75f, l.player.energy);

        l.player.IncreaseEnergy();
        Assert.Equal(200, l.player.energy);
        Assert.True(l.level.SBoton.activeSelf);
        // The held Super button is read on the next frame, which spends all 200 energy.
        Input.Set("Super", 1);
        Frames(1);
        Assert.Equal(0, l.player.energy);
        Assert.False(l.level.SBoton.activeSelf);
        Assert.True(l.player.GetComponent<Animator>().GetBool("Super"));
    }

    [Fact]
    public void TheSuperAttackKillsAnEnemyThatItTakesBelowZero()
    {
        Level1 l = Build();
        GameObject enemy = l.level.Enemigos[0];
        // 11 punches of 9 leave 100 - 99 = 1 health; the super's 25 then takes it to -24.
        for (int i = 0; i < 11; i++)
            Punch(l, enemy);
        // Forces the super animation on layer 2 so the player's own collider counts as the super
        // attack.
        l.player.GetComponent<Animator>().Play("SuperAnim", 2);
        Touch(enemy, l.player.gameObject);
        Assert.Equal(1 - 25, enemy.GetComponent<ControladorEnemigo>().vida);
        Assert.True(GameObject.Find("SuperEffect(Clone)"));
        Frames(2);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Death"));
    }

    [Fact]
    public void EnemyHitsHurtByTheTableResetTheComboAndBossKicksKnockDown()
    {
        Level1 l = Build();
        GameObject fist = Collider("EnemyKickNinja");
        for (int i = 0; i < 3; i++)
            l.player.IncreaseCounter();
        Touch(l.player.gameObject, fist);
        // An EnemyKickNinja hit takes 6 from 100.
        Assert.Equal(94, l.player.life);
        Assert.True(l.player.GetComponent<Animator>().GetBool("Danno"));
        for (int i = 0; i < 4; i++)
            l.player.IncreaseCounter();
        // The combo restarts after the hit, so four more counts give a maximum of 4 instead of 7.
        Assert.Equal(4, l.level.ReturnMaximoCombo());

        l.player.numPlayer = 1;
        // With numPlayer 1 the same hit takes only 3, 94 to 91.
        Touch(l.player.gameObject, fist);
        Assert.Equal(91, l.player.life);

        fist.tag = "BossKick";
        Touch(l.player.gameObject, fist);
        // A BossKick takes 15, 91 to 76, and knocks the player into the air.
        Assert.Equal(76, l.player.life);
        Frames(2);
        Assert.True(l.player.jump && l.player.falling);
        Touch(l.player.gameObject, fist);
        // While knocked down, a further boss kick does no damage.
        Assert.Equal(76, l.player.life);
    }

    /// <summary>Knocks the player out and runs frames until it lies on the ground (HitGround state).</summary>
    static void KnockOut(Level1 l)
    {
        GameObject fist = Collider("EnemyPunchMobsters");
        // Repeats the hit until life reaches zero or below, however much each hit takes.
        while (l.player.life > 0)
            Touch(l.player.gameObject, fist);
        Animator anim = l.player.GetComponent<Animator>();
        // Up to 300 frames, six seconds, for the fall to reach the ground.
        for (int i = 0; i < 300 && !anim.GetBool("HitGround"); i++)
            Host.Frame();
        Assert.True(anim.GetBool("HitGround"));
        // Forces the HitGround state on layer 1 so the behaviour sees the player lying down.
        anim.Play("HitGround", 1);
    }

    [Fact]
    public void AKnockoutTakesALifeThePlayerRisesWhileLivesRemainElseTheDeathMenuShows()
    {
        Level1 l = Build();
        l.total.vidas = 2;
        KnockOut(l);
        Assert.Equal(1, l.total.GetLife());
        // 210 frames are 4.2 seconds, enough for the player to rise with full health while a life
        // remains.
        Frames(210);
        Assert.Equal(100, l.player.life);
        Assert.True(l.player.GetComponent<Animator>().GetBool("Rise"));
        Assert.False(l.level.DeathMenu.activeSelf);

        // Puts the player back in the Rise state and clears the fall so a second knockout can
        // start from standing.
        l.player.GetComponent<Animator>().Play("Rise", 1);
        l.player.gameObject.SendMessage("resetFall");
        KnockOut(l);
        Assert.Equal(0, l.total.GetLife());
        Frames(210);
        // With no lives left, the same wait shows the death menu instead of a rise.
        Assert.True(l.level.DeathMenu.activeSelf);
        Assert.True(l.player.life <= 0);
    }

    [Fact]
    public void PurpleEnemiesKeepTheirSpotsEitherSideOfThePlayerAndStrike()
    {
        // 250 frames, five seconds, for both enemies to take their places.
        Level1 l = Build(250);
        Vector3 p = l.player.transform.position;
        GameObject right = l.level.Enemigos[0], left = l.level.Enemigos[1];
        // The enemy at index 0 must settle 1.3 to 1.8 units right of the player and the one at
        // index 1 the same distance left.
        Assert.InRange(right.transform.position.x - p.x, 1.3f, 1.8f);
        Assert.InRange(left.transform.position.x - p.x, -1.8f, -1.3f);
        Assert.InRange(left.transform.position.y, -2.15f, -1.85f);
        Animator anim = right.GetComponent<Animator>();
        Assert.True(anim.GetBool("Punch") || anim.GetBool("Kick"));
    }

    /// <summary>Runs frames until the enemy's animator gets a strike; returns the enemy's x offset from the player then.</summary>
    static float UntilStrike(GameObject enemy, PlayerControl player)
    {
        Animator anim = enemy.GetComponent<Animator>();
        // Capped at 500 frames, ten seconds; the strike must happen on the player's ground height.
        for (int i = 0; i < 500 && !anim.GetBool("Punch") && !anim.GetBool("Kick"); i++)
            Host.Frame();
        Assert.True(anim.GetBool("Punch") || anim.GetBool("Kick"));
        Assert.Equal(player.ground, enemy.transform.position.y, 3);
        return enemy.transform.position.x - player.transform.position.x;
    }

    [Fact]
    public void PurpleEnemyWandersForEightSecondsThenChasesAndPunches()
    {
        Level1 l = Build();
        Suit_Purple_IA ia = l.level.Enemigos[0].GetComponent<Suit_Purple_IA>();
        // Behaviour 1 is wandering and 2 is chasing.
        ia.comportamiento = 1;
        // 395 frames are 7.9 seconds, still wandering; 10 more reach 8.1 seconds and the enemy has
        // switched to chasing.
        Frames(395);
        Assert.Equal(1, ia.comportamiento);
        Frames(10);
        Assert.Equal(2, ia.comportamiento);
        // The strike must come from exactly 2 units left or right of the player.
        Assert.Equal(2, Mathf.Abs(UntilStrike(ia.gameObject, l.player)), 3);
    }

    [Fact]
    public void BlackAndYellowEnemiesWanderThenCloseInToTwoUnitsAndStrike()
    {
        Level1 l = Build();
        GameObject blackEnemy = Object.Instantiate(l.enemyPrefab, new Vector3(5, -2, 0), Quaternion.identity);
        GameObject yellowEnemy = Object.Instantiate(l.enemyPrefab, new Vector3(-5, -2, 0), Quaternion.identity);
        foreach (GameObject e in new[] { blackEnemy, yellowEnemy })
        {
            e.GetComponent<ControladorEnemigo>().controlador = l.level.gameObject;
            // The copies carry the purple AI from the prefab; it is disabled so only the AI added
            // below drives each enemy.
            e.GetComponent<Suit_Purple_IA>().enabled = false;
        }
        // AddComponent runs Awake at once on a live object, and Start waits for the next frame, so
        // the fields set below are in place before Start.
        Suit_Black_IA black = blackEnemy.AddComponent<Suit_Black_IA>();
        Suit_Yellow_IA yellow = yellowEnemy.AddComponent<Suit_Yellow_IA>();
        black.controlador = yellow.controlador = l.level.gameObject;
        black.comportamiento = yellow.comportamiento = 1;
        black.limiteSuperiorEscenario = yellow.limiteSuperiorEscenario = -1;
        black.limiteInferiorEscenario = yellow.limiteInferiorEscenario = -4;

        // 245 frames are 4.9 seconds: the yellow enemy is still wandering but has moved; at 5.1
        // seconds it chases.
        Frames(245);
        Assert.Equal(1, yellow.comportamiento);
        Assert.NotEqual(new Vector3(-5, -2, 0), yellowEnemy.transform.position);
        Frames(10);
        Assert.Equal(2, yellow.comportamiento);
        Assert.Equal(2, Mathf.Abs(UntilStrike(yellowEnemy, l.player)), 3);

        // The black enemy's wander has no fixed length here, so frames run, up to 300, until it
        // switches to chasing.
        for (int i = 0; i < 300 && black.comportamiento == 1; i++)
            Host.Frame();
        Assert.Equal(2, black.comportamiento);
        Assert.Equal(2, Mathf.Abs(UntilStrike(blackEnemy, l.player)), 3);
        Assert.True(blackEnemy.GetComponent<Animator>().GetBool("Punch"));
    }

    [Fact]
    public void ACoinSortsAgainstThePlayerIsCollectedOnlyNearItsHeightAndVanishesAfter12Seconds()
    {
        Level1 l = Build();
        // Uses the coin prefab the enemy prefab drops.
        GameObject prefab = l.enemyPrefab.GetComponent<ControladorEnemigo>().Monedas[0];
        GameObject low = Object.Instantiate(prefab, new Vector3(1, -2.4f, 0), Quaternion.identity);
        GameObject high = Object.Instantiate(prefab, new Vector3(1, -1.3f, 0), Quaternion.identity);
        Frames(1);
        Assert.Equal(3, low.GetComponent<SpriteRenderer>().sortingOrder);
        // The coin 0.4 below the player's height of -2 sorts in front at 3, the one 0.7 above
        // behind at -5.
        Assert.Equal(-5, high.GetComponent<SpriteRenderer>().sortingOrder);

        // OnTriggerStay2D with the player's collider; only the coin close to the player's height
        // is collected.
        Touch(low, l.player.gameObject, "OnTriggerStay2D");
        Touch(high, l.player.gameObject, "OnTriggerStay2D");
        Frames(1);
        Assert.Equal(1, l.total.GetTempCoins());
        Assert.True(GameObject.Find("CoinFX(Clone)"));
        Assert.False(low);
        Assert.True(high);
        // 600 more frames make 12 seconds, after which the uncollected coin is gone.
        Frames(600);
        Assert.False(high);
    }

    static ItemGenerator Crate(float y, bool destructible)
    {
        GameObject crate = Scenes.Obj("Crate", 2, y);
        crate.AddComponent<SpriteRenderer>();
        crate.AddComponent<BoxCollider2D>();
        crate.AddComponent<Animator>();
        ItemGenerator item = crate.AddComponent<ItemGenerator>();
        item.isdesructible = destructible;
        item.golpesAGenerar = 2;
        item.itemsAGenerar = 2;
        // The dropped item is a prefab, so it never runs itself; only its copies can be found by
        // tag.
        item.itemsParaGenerar = new[] { Host.Prefab("Heart", "Heart") };
        item.Sound = Host.Prefab("HitSound");
        item.SoundDestroy = Host.Prefab("BreakSound");
        item.Original = new Material();
        item.Damage = new Material();
        return item;
    }

    static void Hits(ItemGenerator item, Level1 l, int n)
    {
        for (int i = 0; i < n; i++)
            Touch(item.gameObject, l.punchBox);
    }

    [Fact]
    public void ABreakableItemDropsItemsAfterItsHitsThenThreeMoreEachTimeUntilItRunsOut()
    {
        Level1 l = Build(0);
        ItemGenerator item = Crate(-2, false);
        // This crate stands 0.6 above the other, outside the lane of the punch box, so its two
        // hits drop nothing.
        ItemGenerator outOfBand = Crate(-1.4f, false);
        Frames(1);
        Hits(outOfBand, l, 2);
        Hits(item, l, 1);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Heart"));
        Hits(item, l, 1);
        GameObject heart = GameObject.FindGameObjectWithTag("Heart");
        // The first drop appears at (4.2, -1.5) while the crate stands at (2, -2).
        Assert.Equal(new Vector3(4.2f, -1.5f, 0), heart.transform.position);
        Frames(1);
        // After a frame the crate shows its damage material.
        Assert.Equal(item.Damage, item.GetComponent<SpriteRenderer>().material);
        Hits(item, l, 4);
        Assert.Single(GameObject.FindGameObjectsWithTag("Heart"));
        Assert.True(item.GetComponent<BoxCollider2D>().enabled);
        // After the first drop, four more hits drop nothing and the fifth drops the second and
        // last item, after which the collider is turned off.
        Hits(item, l, 1);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Heart").Length);
        Assert.False(item.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void ADestructibleItemBreaksWhereItStandsBlinksAndIsRemoved()
    {
        Level1 l = Build(0);
        ItemGenerator item = Crate(-2, true);
        Frames(1);
        Hits(item, l, 2);
        Assert.True(item.GetComponent<Animator>().GetBool("Destroy"));
        Assert.True(GameObject.Find("BreakSound(Clone)"));
        // A destructible crate drops its item at its own position (2, -2).
        Assert.Equal(new Vector3(2, -2, 0), GameObject.FindGameObjectWithTag("Heart").transform.position);
        item.Startdestruct();
        // 7 frames into the destruction the sprite is hidden as part of the blink; 120 more frames
        // remove the crate.
        Frames(7);
        Assert.False(item.GetComponent<SpriteRenderer>().enabled);
        Frames(120);
        Assert.False(item);
    }

    static float[] Xs(GameObject[] tiles)
    {
        // Positions are rounded to one decimal so tile spacings such as 20.45 compare exactly.
        return System.Array.ConvertAll(tiles, t => (float)System.Math.Round(t.transform.position.x, 1));
    }

    [Fact]
    public void WalkingPastTheTilesRecyclesThemAndTheCameraLimitFollowsWhileTheCountIsUnderThree()
    {
        Level1 l = Build();
        Input.Set("Horizontal", 1);
        // 800 frames are 16 seconds of walking right; the four tiles are expected to stay about
        // 20.45 apart and no extra tiles are created.
        Frames(800);
        Assert.Equal(new[] { 30.7f, 51.1f, 71.6f, 92f }, Xs(l.level.Foregrounds));
        Assert.Equal(51.125f, l.camera.maxXAndY.x, 0.01f);
        Assert.Equal(4, l.level.ContadorPiso);
        Assert.True(l.level.Backgrounds[0].transform.position.x > 0);
        Assert.Equal(4, System.Array.FindAll(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "Foreground(Clone)").Length);

        l = Build();
        Input.Set("Horizontal", -1);
        // Walking left for 150 frames recycles tiles to the left as well.
        Frames(150);
        Assert.Equal(new[] { -51.1f, -30.7f, -10.2f, 10.2f }, Xs(l.level.Foregrounds));
        Assert.Equal(-49.275f, l.level.Backgrounds[0].transform.position.x, 0.01f);
    }

    [Fact]
    public void PermitirAvazarOpensTheNextSpanAndBossModeLocksTheCameraAndTheTiles()
    {
        Level1 l = Build();
        l.level.ActivarModoJefePrueba = true;
        // The test flag is handled and cleared within one frame, opening the camera to
        // -10.225..10.225 without counting a tile.
        Frames(1);
        Assert.False(l.level.ActivarModoJefePrueba);
        Assert.Equal(-10.225f, l.camera.minXAndY.x, 3);
        Assert.Equal(10.225f, l.camera.maxXAndY.x, 3);
        Assert.Equal(0, l.level.ContadorPiso);

        l.level.modoJefeStart();
        // Boss mode pins both camera limits to 30.675, three times 10.225.
        Assert.Equal(30.675f, l.camera.minXAndY.x, 3);
        Assert.Equal(30.675f, l.camera.maxXAndY.x, 3);
        Input.Set("Horizontal", 1);
        // Six seconds of walking must leave the first tile where boss mode placed it.
        Frames(300);
        Assert.Equal(-30.675f, l.level.Foregrounds[0].transform.position.x, 3);
    }

    [Theory]
    [InlineData(0, "Coins : 5", "Kills : 3")]
    [InlineData(1, "Monedas : 5", "Eliminaciones : 3")]
    public void TheTallyCountsCoinsKillsAndComboByTwoMovesTheCoinsAndLoadsTheNextScene(int idioma, string coins, string kills)
    {
        Level1 l = Build();
        l.total.idioma = idioma;
        l.total.AddCoins(5);
        for (int i = 0; i < 3; i++)
            l.level.MuerteEnemigo(0, 0, 0);
        for (int i = 0; i < 4; i++)
            l.player.IncreaseCounter();
        GameObject end = Scenes.Obj("EndLevel");
        EndLevelScript tally = end.AddComponent<EndLevelScript>();
        Text[] texts = new Text[4];
        for (int i = 0; i < 4; i++)
            texts[i] = Scenes.Obj("Text" + i, parent: end).AddComponent<Text>();
        tally.MonedasCont = texts[0];
        tally.ResultadoFinal = texts[1];
        tally.EnemigosTotales = texts[2];
        tally.MaximoCombo = texts[3];

        // After two frames the coin text is still counting up at 2, the kill text is still empty,
        // the five coins have moved from the temporary count to the total and the level controller
        // is disabled.
        Frames(2);
        Assert.EndsWith(": 2", texts[0].text);
        Assert.Equal("", texts[2].text);
        Assert.Equal(0, l.total.GetTempCoins());
        Assert.Equal(5, l.total.monedasTotales);
        Assert.False(l.level.enabled);
        // Seven frames later the texts show their final values in the chosen language.
        Frames(7);
        Assert.Equal(coins, texts[0].text);
        Assert.Equal(kills, texts[2].text);
        Assert.Equal("Max. Combo : 4", texts[3].text);
        // The next scene is still waiting after 245 more frames; the load applies within the next
        // 10.
        Frames(245);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Frames(10);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        // The total controller survives the load as a kept object, while the level controller, not
        // kept, is removed with the old scene.
        Assert.True(GameObject.FindGameObjectWithTag("TotalController"));
        Assert.False(GameObject.FindGameObjectWithTag("LevelController"));
    }

    [Fact]
    public void TheEnergyBarFillsAsEnergyFillsAndTheShadowCopiesItsOriginal()
    {
        Level1 l = Build(0);
        GameObject shadow = Scenes.Obj("Shadow");
        shadow.AddComponent<SpriteRenderer>();
        ClonSombraGenerico clon = shadow.AddComponent<ClonSombraGenerico>();
        clon.Original = l.player.gameObject;
        Frames(1);
        for (int i = 0; i < 50; i++)
            l.player.IncreaseEnergy();
        // The shadow is given sorting order 4 and is expected to sort one below it, at 3.
        clon.GiveSortingOrder(4);
        Frames(1);
        // 50 increases fill a quarter of the bar.
        Assert.Equal(0.25f, GameObject.Find("EnergyBar").transform.localScale.y, 3);
        SpriteRenderer sr = shadow.GetComponent<SpriteRenderer>();
        Assert.Same(l.player.GetComponent<SpriteRenderer>().sprite, sr.sprite);
        Assert.Equal(3, sr.sortingOrder);
        Assert.True(sr.enabled);
        // A jump hides the shadow from the next frame.
        clon.CheckJump(true);
        Frames(1);
        Assert.False(sr.enabled);
    }

    [Fact]
    public void CharlieShowsTheControlsAndSpawnsItsEffectAndSuperSlowMoDriftsLeft()
    {
        Level1 l = Build(0);
        // Hidden first so the test can see ActiveThings show it again.
        l.stick.GetComponent<GUITexture>().enabled = false;
        GameObject buttons = Scenes.Obj("Buttons");
        buttons.SetActive(false);
        CharlieIA charlie = Scenes.Obj("Charlie", 3, 1).AddComponent<CharlieIA>();
        charlie.Joystick = l.stick;
        charlie.Buttons = buttons;
        charlie.Effect = Host.Prefab("CharlieEffect");
        SuperSlowMo slow = Scenes.Obj("SlowMo", 0, 2).AddComponent<SuperSlowMo>();
        slow.BaseSpeed = 2;
        // Ten frames so both behaviours have started before the messages are sent.
        Frames(10);
        charlie.gameObject.SendMessage("ActiveThings");
        charlie.gameObject.SendMessage("generarEfectoCharle");
        Assert.True(l.stick.GetComponent<GUITexture>().enabled && buttons.activeSelf);
        // The effect appears half a unit below Charlie, which stands at (3, 1).
        Assert.Equal(new Vector3(3, 0.5f, 0), GameObject.Find("CharlieEffect(Clone)").transform.position);
        // Ten frames are 0.2 seconds at speed 2, so the slow-motion object drifts 0.4 left of its
        // start at x 0.
        Assert.Equal(-0.4f, slow.transform.position.x, 3);
    }
}
