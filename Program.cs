/*
 * Builds the game's scene in code and then drives it one line of standard input at a time.
 * BuildScene clears the scene, time and input first. It then registers four prefabs that live
 * outside the scene and creates the logic object with its score and life texts, a camera, a player
 * with 10 life and three spawners. Main may host a server, then hands each line to Step, which
 * sets the mouse axes and buttons in Input and advances the requested frames. State then prints
 * the time, player, aim, camera, enemy count, life, score and floating texts. BuildScene has to
 * run before Step or State, because both read the objects it creates.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the Unity player's part. It builds the scene and the prefabs in code, then reads
/// one step a line, `FRAMES MOUSE_X MOUSE_Y [fire] [dash]`, runs those frames and prints the state.
/// With `--server PORT` it also hosts a server on that port.
/// </summary>
public static class Program {
    /// <summary>
    /// Each frame advances game time by 0.02 s, so a step of 50 frames is one second.
    /// </summary>
    public const float FrameTime = 0.02f;

    public static void Main(string[] args) {
        BuildScene();
        // The server starts only with exactly two arguments and "--server" first; int.Parse throws
        // if the port is not a number.
        if (args.Length == 2 && args[0] == "--server") {
            Host(int.Parse(args[1]));
        }
        string line;
        while ((line = Console.ReadLine()) != null) {
            // A line that does not parse runs no frames and is echoed back; a line that parses is
            // answered with the state after its frames.
            Console.WriteLine(Step(line) ? State() : "skipped, not FRAMES MOUSE_X MOUSE_Y [fire] [dash]: " + line);
        }
    }

    public static void BuildScene() {
        // Clearing first lets BuildScene be called again, as each test does, starting from an
        // empty scene with time at zero and no input.
        Scene.Clear();
        GameObject projetil = Scene.Prefab("Prefabs/ProjetilBasico");
        projetil.AddComponent<ProjectileScript>();
        Scene.Prefab("Prefabs/Aim").AddComponent<AimController>();
        GameObject score = Scene.Prefab("Prefabs/Score");
        score.AddComponent<TextMesh>();
        score.AddComponent<DestroyScript>();
        GameObject enemy = Scene.Prefab("Prefabs/Enemy");
        // The enemy prefab holds the projectile prefab, so clones of the enemy receive the same
        // reference.
        enemy.AddComponent<EnemyScript>().projetil = projetil;

        GameLogic logic = new GameObject("GameLogic").AddComponent<GameLogic>();
        // Both Text components hold the life and score strings that State reads back.
        logic.scoreObj = new GameObject("Score Text").AddComponent<Text>().gameObject;
        logic.lifeObj = new GameObject("Life Text").AddComponent<Text>().gameObject;

        GameObject camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 5;
        camera.AddComponent<CameraMoves>();

        GameObject player = new GameObject("Player");
        player.transform.position = new Vector3(0, -3, 0);
        player.AddComponent<Animator>();
        // Life is set after AddComponent, so any Awake of PlayerScript has already run before it
        // becomes 10.
        player.AddComponent<PlayerScript>().Life = 10;

        for (int i = 0; i < 3; i++) {
            Spawner spawner = new GameObject("Spawner " + i).AddComponent<Spawner>();
            // The spawners stand at x = -5, 0 and 5, all at y = 2, with timeDelay 1, 1.5 and 2.
            spawner.transform.position = new Vector3(5 * i - 5, 2, 0);
            spawner.Enemy = enemy;
            spawner.timeDelay = 1 + 0.5f * i;
        }
    }

    public static void Host(int port) {
        new GameObject("NetworkManager").AddComponent<NetworkManager>().CreateAServer(port);
    }

    /// <summary>
    /// Runs one input line; false when it does not parse.
    /// </summary>
    public static bool Step(string line) {
        // Null separators split on any whitespace, and RemoveEmptyEntries drops runs of spaces.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        int frames;
        float mouseX, mouseY;
        // Mouse values parse with the invariant culture, so "0.5" reads the same in any locale.
        // "10 5 0 fire" is accepted; "10 5 0 jump" and "10 5" are rejected.
        if (words.Length < 3 || !int.TryParse(words[0], out frames)
            || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out mouseX)
            || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out mouseY)
            || words.Skip(3).Any(w => w != "fire" && w != "dash")) {
            return false;
        }
        // The axes stay set for every frame of this step, until the next line overwrites them.
        Input.axes["Mouse X"] = mouseX;
        Input.axes["Mouse Y"] = mouseY;
        // Fire1 is removed before the check, so it stays held only for lines that name fire.
        Input.buttons.Remove("Fire1");
        if (words.Contains("fire")) {
            Input.buttons.Add("Fire1");
        }
        if (words.Contains("dash")) {
            // Scene.Frame clears mouse-button presses at the end of each frame, so a dash counts
            // as pressed on this step's first frame only.
            Input.mouseButtonsDown.Add(1);
        }
        // A frame count of zero or less runs no frame, and the state is printed unchanged.
        for (int i = 0; i < frames; i++) {
            Scene.Frame(FrameTime);
        }
        return true;
    }

    public static string State() {
        PlayerScript player = GameObject.FindObjectOfType<PlayerScript>();
        GameLogic logic = GameLogic.Instance;
        // The invariant culture keeps dots as decimal separators. rotY is rounded to whole
        // degrees, and floating lists the text of every TextMesh in the scene.
        return string.Format(CultureInfo.InvariantCulture,
            "t={0:0.00} player=({1:0.00}, {2:0.00}) rotY={3:0} aim=({4:0.00}, {5:0.00}) camera={6:0.00} enemies={7} life={8} {9} floating=[{10}]",
            Time.time, player.transform.position.x, player.transform.position.y, player.transform.eulerAngles.y,
            player.aimObj.transform.position.x, player.aimObj.transform.position.y, Camera.main.transform.position.x,
            logic.Enemies.Length, logic.lifeObj.GetComponent<Text>().text, logic.scoreObj.GetComponent<Text>().text,
            string.Join(", ", GameObject.FindObjectsOfType<TextMesh>().Select(t => t.text)));
    }
}
