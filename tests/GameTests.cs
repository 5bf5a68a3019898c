/*
 * Tests the game through the same input lines that Program reads from standard input. The
 * constructor rebuilds the scene and runs one frame, and each test then steps further and asserts
 * on the player, aim, camera, GameLogic and floating texts. Parallel runs are off because the
 * scene, input and time are static. The hosting test swaps Console.Out to read what the server
 * start logs.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene is static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job runs through the scene that the start builds, driven by input lines as the start reads
/// them.
/// </summary>
public class GameTests {
    public GameTests() {
        Program.BuildScene();
        // One frame sends Start to every behaviour before a test reads anything, leaving time at
        // 0.02.
        Run("1 0 0");
    }

    private static void Run(string line) {
        // A line that fails to parse fails the test instead of being skipped.
        Assert.True(Program.Step(line));
    }

    private static PlayerScript Player {
        get { return GameObject.FindObjectOfType<PlayerScript>(); }
    }

    private static Vector3 Aim {
        get { return Player.aimObj.transform.position; }
    }

    private static string Text(GameObject obj) {
        return obj.GetComponent<Text>().text;
    }

    private static void Near(float expected, float actual) {
        // The ±0.01 tolerance absorbs float error accumulated over many 0.02 s frames.
        Assert.InRange(actual, expected - 0.01f, expected + 0.01f);
    }

    [Fact]
    public void GameStarts() {
        Assert.Equal("Pontuação: 0", Text(GameLogic.Instance.scoreObj));
        Assert.Equal("10", Text(GameLogic.Instance.lifeObj));
        Assert.Equal(new[] { Player }, GameLogic.Instance.Players);
        Assert.Same(Player, Camera.main.GetComponent<CameraMoves>().player);
        Assert.Equal("Aim: Player", Player.aimObj.name);
        // The player stands at (0, -3), so the aim is expected to start one unit to its left.
        Assert.Equal((-1f, -3f), (Aim.x, Aim.y));
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void MouseMovesAimInsideMarginAndFire1Shoots() {
        // A mouse delta of (5, -5) is expected to move the aim by (1, -1), from (-1, -3) to (0,
        // -4).
        Run("1 5 -5");
        Near(0, Aim.x);
        Near(-4, Aim.y);

        // Pushed into a corner, the aim stays 2% inside the view: 38 by 21 pixels.
        Run("20 1000 1000");
        // These bounds are the 38 and 21 pixel margins of the stub's fixed 1920 by 1080 screen,
        // less 0.1 of slack.
        Vector3 screen = Camera.main.WorldToScreenPoint(Aim);
        Assert.InRange(screen.x, 37.9f, 1882.1f);
        Assert.InRange(screen.y, 20.9f, 1059.1f);

        float x = Player.transform.position.x;
        Run("10 5 0 fire");
        Assert.Single(GameObject.FindObjectsOfType<ProjectileScript>());
        Assert.Equal(x, Player.transform.position.x);
    }

    [Fact]
    public void PlayerTurnsToTheAimAndWalksWithIt() {
        Run("20 5 0");
        Assert.Equal(180f, Player.transform.eulerAngles.y);
        float x = Player.transform.position.x;
        Run("10 1 0");
        // Ten frames of 0.02 s move the player 0.2 units, that is 1 unit per second.
        Near(x + 0.2f, Player.transform.position.x);

        // The aim crosses back and forth within one turn: the player ends up facing it.
        Run("1 -50 0");
        Run("1 50 0");
        Run("40 0 0");
        Assert.Equal(180f, Player.transform.eulerAngles.y);
    }

    [Fact]
    public void DashArcsTenUnitsTowardTheAimOnceAtATime() {
        // The aim starts 0.98 units away: no dash.
        Vector3 start = Player.transform.position;
        // Although dash is named, it counts as pressed only on the first of these 25 frames.
        Run("25 0 0 dash");
        Assert.Equal(start, Player.transform.position);

        Run("1 10 0");
        Run("20 0 0");
        start = Player.transform.position;
        Run("1 0 0 dash");
        Run("10 0 0");
        // After 10 of the arc's frames the player is expected halfway along it: 5 units right and
        // 5 up.
        Near(start.x + 5, Player.transform.position.x);
        Near(start.y + 5, Player.transform.position.y);
        // The aim is now to the left, but a dash runs.
        Run("1 0 0 dash");
        Run("11 0 0");
        Near(start.x + 10, Player.transform.position.x);
        Near(start.y, Player.transform.position.y);
    }

    [Fact]
    public void ShotKillsTheEnemyUnderTheAimAndItsSpawnerRefills() {
        // 120 frames is 2.4 s of game time, by which point three enemies are expected.
        Run("120 0 0");
        Assert.Equal(3, GameLogic.Instance.Enemies.Length);
        // At the same fifth-of-delta scale, (5, 25) takes the aim from (-1, -3) to (0, 2), where
        // the middle spawner stands.
        Run("1 5 25");
        Run("5 0 0 fire");
        Run("10 0 0");
        Assert.Equal("Pontuação: 100", Text(GameLogic.Instance.scoreObj));
        Assert.Equal("100", GameObject.FindObjectOfType<TextMesh>().text);
        Run("30 0 0");
        Assert.Equal(2, GameLogic.Instance.Enemies.Length);
        Run("10 0 0");
        Assert.Empty(GameObject.FindObjectsOfType<TextMesh>());
        Run("80 0 0");
        Assert.Equal(3, GameLogic.Instance.Enemies.Length);
    }

    [Fact]
    public void EnemiesShootTheStandingPlayer() {
        Run("150 0 0");
        // Standing still for 3 s, the player is expected to take at least one hit. A life of -101
        // is then expected to show "WTF?".
        Assert.InRange(int.Parse(Text(GameLogic.Instance.lifeObj)), -100, 9);
        Player.Life = -101;
        Run("1 0 0");
        Assert.Equal("WTF?", Text(GameLogic.Instance.lifeObj));
    }

    [Fact]
    public void CameraPansTowardTheAimUpToItsLimitUnlessShooting() {
        Run("100 100 0 fire");
        // Holding fire keeps the camera at x = 0; 6 s without fire brings it to its limit of 5,
        // with 0.03 of slack.
        Assert.Equal(0f, Camera.main.transform.position.x);
        Run("300 100 0");
        Assert.InRange(Camera.main.transform.position.x, 5, 5.03f);
    }

    [Fact]
    public void ServerOpensAFreePortAndReportsATakenOne() {
        // Binding port 0 lets the system pick a free port, which is closed and then hosted. The
        // second Host call on that port must log an error and skip the ready message.
        UdpClient probe = new UdpClient(0);
        int port = ((System.Net.IPEndPoint)probe.Client.LocalEndPoint).Port;
        probe.Close();
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try {
            Program.Host(port);
            Assert.Contains("Server initialized and ready", log.ToString());
            // The first server still holds the port, so a new socket on it fails.
            Assert.Throws<SocketException>(() => new UdpClient(port));

            log.GetStringBuilder().Clear();
            Program.Host(port);
            Assert.Contains("Error: Network.InitializeServer: port " + port, log.ToString());
            Assert.DoesNotContain("Server initialized and ready", log.ToString());
        } finally {
            Console.SetOut(console);
        }
    }

    [Fact]
    public void SetProjectileSetsTheFireInterval() {
        Assert.Same(Resources.Load("Prefabs/ProjetilBasico"), Player.projetil);
        GameObject rapido = Scene.Prefab("Prefabs/Rapido");
        ProjectileScript script = rapido.AddComponent<ProjectileScript>();
        script.timeBetweenFire = 0.1f;
        script.speed = 0.01f;
        Player.SetProjectile(rapido);
        Run("50 0 0 fire");
        // One second of fire at a 0.1 s interval gives about ten shots; 8 to 10 allows for where
        // the first shot falls.
        Assert.InRange(GameObject.FindObjectsOfType<ProjectileScript>().Length, 8, 10);

        Player.SetProjectile(null);
        Assert.Same(Resources.Load("Prefabs/ProjetilBasico"), Player.projetil);
        Near(40, GameLogic.Instance.CalcDistance(-3, 1));
    }

    [Fact]
    public void HighestSortingOrderAmongOverlappingEnemiesTakesTheShot() {
        Run("120 0 0");
        EnemyScript[] enemies = GameLogic.Instance.Enemies;
        // The two enemies overlap at (0, 2), and the one with sorting order 2 is expected to take
        // the shot while the other keeps life 1.
        enemies[0].transform.position = enemies[1].transform.position = new Vector3(0, 2, 0);
        enemies[1].GetComponent<SpriteRenderer>().sortingOrder = 2;
        Run("1 5 25");
        Run("1 0 0 fire");
        Run("10 0 0");
        Assert.Equal(1, enemies[0].Life);
        Assert.Equal(0, enemies[1].Life);
    }

    [Fact]
    public void SpawningStopsAtTheCapWhichRisesOnEachThousand() {
        GameLogic.Instance.maxEnemiesInScene = 2;
        Run("120 0 0");
        Assert.Equal(2, GameLogic.Instance.Enemies.Length);
        // 500 points leave the cap at 2, and the second 500 raise it, so a third enemy is expected
        // within 60 frames.
        GameLogic.Instance.UpdatePontuacao(500);
        Assert.Equal(2, GameLogic.Instance.maxEnemiesInScene);
        GameLogic.Instance.UpdatePontuacao(500);
        Run("60 0 0");
        Assert.Equal(3, GameLogic.Instance.Enemies.Length);
    }
}
