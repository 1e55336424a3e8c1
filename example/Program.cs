// The start: builds a level the way its scene would, runs a short scripted input through the frame
// loop and prints what happens.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        // A fixed seed makes every UnityEngine.Random draw, such as a rider's next movement
        // indicator, come out the same on each run, so the printed lines repeat.
        UnityEngine.Random.InitState(7);
        string which = args.Length > 0 ? args[0] : "";
        // A missing or unknown argument prints the usage line and exits with 1, while either level
        // run exits with 0.
        if (which == "level1")
            RunLevel1();
        else if (which == "moto")
            RunMoto();
        else
        {
            Console.WriteLine("usage: dotnet run --project example -- level1|moto");
            return 1;
        }
        return 0;
    }

    static void Say(string what) { Console.WriteLine(">> " + what); }

    static void RunLevel1()
    {
        Host.Reset(1);
        Level1 l = Scenes.BuildLevel1();
        Say("first level built: player at " + l.player.transform.position + ", lives " + l.total.GetLife());

        Input.Set("Horizontal", 1);
        // Horizontal is held at 1 for 150 frames, with a report at frames 50, 100 and 150. The
        // camera x is clamped by CameraFollow to its minXAndY.x..maxXAndY.x range.
        for (int f = 1; f <= 150; f++)
        {
            Host.Frame();
            if (f % 50 == 0)
                Say("walking right, frame " + f + ": player " + l.player.transform.position + ", camera x " + l.camera.transform.position.x.ToString("F2")
                    + " (limits " + l.camera.minXAndY.x.ToString("F2") + ".." + l.camera.maxXAndY.x.ToString("F2") + "), first tile x " + l.level.Foregrounds[0].transform.position.x.ToString("F2"));
        }
        Input.Set("Horizontal", 0);
        // The stick is released and 150 more frames pass before enemy 1 is read, which gives the
        // enemies time to act on their own.
        for (int f = 0; f < 150; f++)
            Host.Frame();

        GameObject enemy = l.level.Enemigos[0];
        Say("enemy 1 came to " + enemy.transform.position + ", life " + enemy.GetComponent<ControladorEnemigo>().vida);
        while (enemy.GetComponent<ControladorEnemigo>().vida > 0)
        {
            // Punch is held for a single frame and then released, so each round is a fresh press.
            // The trigger message is sent after that frame, and 30 idle frames separate one punch
            // from the next.
            Input.Set("Punch", 1);
            Host.Frame();
            Input.Set("Punch", 0);
            // The punch box touches the enemy, as the physics would report it.
            enemy.SendMessage("OnTriggerEnter2D", l.punchBox.GetComponent<Collider2D>());
            Host.Frame();
            Say("punch: enemy life " + enemy.GetComponent<ControladorEnemigo>().vida);
            for (int f = 0; f < 30; f++)
                Host.Frame();
        }
        // A destroyed GameObject tests as false, so this loops until enemy 1 is removed. It sends
        // iniciarMuerte on every frame while the enemy's Death bool is set.
        while (enemy)
        {
            // The death animation's event starts the blinking.
            if (enemy.GetComponent<Animator>().GetBool("Death"))
                enemy.SendMessage("iniciarMuerte");
            Host.Frame();
        }
        Say("enemy 1 gone: kills " + l.level.ReturnMaximoMuertes() + ", a coin dropped at " + GameObject.Find("Coin(Clone)").transform.position
            + ", respawn pending " + l.level.revivir1);
        int frames = 0;
        // The level puts a new object in slot 0 when it respawns enemy 1. The frames counted until
        // then are turned into seconds at 0.02 s per frame, so 150 frames prints 3.
        while (l.level.Enemigos[0] == enemy)
        {
            Host.Frame();
            frames++;
        }
        Say(frames * 0.02f + " s later enemy 1 is back at its spawner " + l.level.Enemigos[0].transform.position);
    }

    static void RunMoto()
    {
        Host.Reset(2);
        MotoLevel m = Scenes.BuildMoto();
        Host.Frame();
        GameObject rider = GameObject.FindGameObjectWithTag("Player");
        Say("motorcycle level started: rider at " + rider.transform.position + ", control enabled " + rider.GetComponent<PlayerMotorcycleControl>().enabled);

        // With Vertical held, PlayerMotorcycleControl moves the rider up by maxSpeed times
        // deltaTime each frame and stops once its y reaches limiteSuperiorEscenario (-1). The
        // check comes before each step, so the lane can end up to one step past -1.
        Input.Set("Vertical", 1);
        for (int f = 0; f < 20; f++)
            Host.Frame();
        Input.Set("Vertical", 0);
        Say("rider moved up to lane " + rider.GetComponent<PlayerMotorcycleControl>().ground.ToString("F2"));

        int kills = 0;
        // Runs for at most 3000 frames and stops early once the active scene is no longer build
        // index 2.
        for (int f = 1; f <= 3000 && SceneManager.GetActiveScene().buildIndex == 2; f++)
        {
            // Every 25th frame presses Punch and sends the trigger to each Enemy-tagged rider
            // within 2 units of the player's rider, measured over x, y and z. Every other frame
            // releases Punch so that the next press is new.
            if (f % 25 == 0)
            {
                // The rider punches; the punch box reaches riders within two units, as the physics would report it.
                Input.Set("Punch", 1);
                Collider2D punchBox = GameObject.Find("PunchBox").GetComponent<Collider2D>();
                foreach (GameObject ninja in GameObject.FindGameObjectsWithTag("Enemy"))
                    if ((ninja.transform.position - rider.transform.position).magnitude < 2)
                        ninja.SendMessage("OnTriggerEnter2D", punchBox);
            }
            else
                Input.Set("Punch", 0);
            Host.Frame();
            // An empty counter is skipped because int.Parse would throw on it. A line is printed
            // only when the parsed count changes.
            string count = m.level.NumberC.text;
            if (count != "" && int.Parse(count) != kills)
            {
                kills = int.Parse(count);
                Say("frame " + f + ": " + m.level.Hit.text + " " + count + ", riders on screen " + GameObject.FindGameObjectsWithTag("Enemy").Length);
            }
        }
        Say("level over: scene " + SceneManager.GetActiveScene().buildIndex + " loaded");
    }
}
