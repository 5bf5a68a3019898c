using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Singleton that tracks players and enemies, drives the score and life texts, and caps how many
/// enemies may exist at once.
/// </summary>
public class GameLogic : MonoBehaviour {
    // The singleton instance
    private static GameLogic m_instance;
    // Returns the singleton instance
    public static GameLogic Instance {
        get {
            // Lazy lookup covers access before Awake has run. With no GameLogic in the scene,
            // m_instance stays null and the next line throws.
            if (null == m_instance) {
                m_instance = GameObject.FindObjectOfType<GameLogic>();
                DontDestroyOnLoad(m_instance.gameObject);
            }
            return m_instance;
        }
    }

    // `Private` is Default, but writing it out is more explicit
    // for learning purposes!
    private List<PlayerScript> m_players;
    private List<EnemyScript> m_enemies;

    private GameObject m_camera;
    public GameObject scoreObj;
    public GameObject lifeObj;

    public float DistanceBetweenLayer = 10.0f;
    public int MinLayer = -3;
    public int MaxLayer;
    public int score = 0;
    public int maxEnemiesInScene = 3;

    /// <summary>
    /// Get an array of all enemies registered
    /// This probably deserves a little explanation:
    /// - The call to a function or method has a higher cost because the enemy array must be created each time (outside of the scope of this tutorial)
    /// - Making it into a member variable gives a way to work on the array without calling this method
    /// - Ideally we could access the enemies array as a member variable, but the easiest is to encapsulate access to it!
    /// - This is done with the notion of `properties`.
    /// - What is a property? A property is a method that acts like a member variable. You assign or get their value with the "=" sign.
    /// - See the position of the enemies variable in relation to the code brackets
    /// - It is a reading-only propety!
    /// </summary>
    public EnemyScript[] Enemies {
        get {
            // Each read builds a new array, so callers can loop over it while enemies register or
            // unregister.
            return m_enemies.ToArray();
        }
    }

    public PlayerScript[] Players {
        get {
            return m_players.ToArray();
        }
    }

    public CameraMoves CameraScript {
        get {
            return m_camera.GetComponent<CameraMoves>();
        }
    }

    public bool podeSpawnar {
        get {
            // Spawners stop creating enemies once the registered count reaches maxEnemiesInScene.
            return Enemies.Length < maxEnemiesInScene;
        }
    }

    /// <summary>
    /// The first instance survives scene loads, and any later instance destroys its own object.
    /// </summary>
    void Awake() {
        // First we check if there are any other instances conflicting
        if (m_instance == null) {
            // If that is not the case, we are the first instance,
            m_instance = this;
            DontDestroyOnLoad(this);
        } else if (this != m_instance) {
            // If this is not the first instance, destroy it
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Fires before the first frame update, when all objects are active in the scene
    /// </summary>
    void Start() {
        // The lists exist only from here on. A registration before this throws, and ObjectScript
        // catches that case and logs it.
        m_enemies = new List<EnemyScript>();
        m_players = new List<PlayerScript>();
        UpdatePontuacao(0);
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update() {
        // The life text always shows the first registered player.
        if (Players.Length > 0) {
            SetLife(Players[0].Life);
        }
    }

    /// <summary>
    /// Calculates the distance between layerA and layerB
    /// 3D games do that is with real space coordinates. In this kind of game, however, that isn't possible, so we work with the idea of a `virtual` layer
    /// </summary>
    /// <returns>
    /// Exactly how distant A is from B
    /// </returns>
    public float CalcDistance(int layerA, int layerB) {
        // Example: layers -3 and 1 with DistanceBetweenLayer 10 give 4 * 10 = 40.
        return (Mathf.Abs(layerB - layerA)) * DistanceBetweenLayer;
    }

    /// <summary>
    /// Adds a EnemyScript object to the enemies list
    /// </summary>
    /// <param name="enemy">
    /// A reference to the enemy script component that is registering itself with the logic
    /// </param>
    public void RegisterObject(EnemyScript enemy) {
        Debug.Log("Me Registrei, e encontrei mais " + Enemies.Length);
        m_enemies.Add(enemy);
    }

    /// <summary>
    /// Adds a PlayerScript object to the players list
    /// </summary>
    /// <param name="player">
    /// A reference to the player script component that is registering itself with the logic
    /// </param>
    public void RegisterObject(PlayerScript player) {
        // The main camera is looked up on every player registration and must carry CameraMoves.
        m_camera = Camera.main.gameObject;
        m_players.Add(player);
        m_camera.GetComponent<CameraMoves>().WarningCamera();
    }

    /// <summary>
    /// Removes a EnemyScript object from the enemies list
    /// </summary>
    /// <param name="enemy">
    /// A reference to the enemy script component that registered itself with the logic
    /// </param>
    public void UnregisterObject(EnemyScript enemy) {
        m_enemies.Remove(enemy);
    }

    /// <summary>
    /// Removes a PlayerScript object from the players list
    /// </summary>
    /// <param name="player">
    /// A reference to the player script component that registered itself with the logic
    /// </param>
    public void UnregisterObject(PlayerScript player) {
        m_players.Remove(player);
    }

    public void SetLife(int life) {
        // Values below -100 show a fixed text instead of the number.
        if (life < -100) {
            lifeObj.GetComponent<Text>().text = "WTF?";
        } else {
            lifeObj.GetComponent<Text>().text = life.ToString();
        }
    }

    public void UpdatePontuacao(int add) {
        score += add;
        scoreObj.GetComponent<Text>().text = "Pontuação: " + score.ToString();

        // Any score that lands on a multiple of 1000 raises the cap by one. The UpdatePontuacao(0)
        // call in Start also matches, so the cap starts one above its inspector value, e.g. 3
        // becomes 4.
        if (score % 1000 == 0) {
            maxEnemiesInScene++;
        }
    }
}
