// The host's part of the game: builds the Home and Gameplay scenes in code from the game's own
// scripts, as the Unity scenes hold them, and plays typed commands on them.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

// A UI button: a click calls what the scene wired to it.
public class Button : MonoBehaviour
{
    public Action onClick;
}

public static class Game
{
    /// <summary>
    /// Layer numbers; a mask is 1 &lt;&lt; layer, so GroundLayer 8 gives 256, PlayerLayer 9 gives
    /// 512 and WallLayer 10 gives 1024.
    /// </summary>
    public const int GroundLayer = 8;
    public const int PlayerLayer = 9;
    public const int WallLayer = 10;

    /// <summary>
    /// Replaced by each Gameplay build; once another scene loads, the old object is destroyed and
    /// the Object bool operator reads it as null, which is why Status can print no player.
    /// </summary>
    public static PlayerController player;
    public static GameObject winScreen;
    public static GameObject tutorialPanel;
    public static bool quit;

    /// <summary>
    /// C# runs this before Game's first member is used, so both scenes are registered before
    /// Start's LoadScene looks them up by name; the quitting handler is added only once per
    /// process.
    /// </summary>
    static Game()
    {
        Host.AddScene("Home", BuildHome);
        Host.AddScene("Gameplay", BuildGameplay);
        Application.quitting += () => quit = true;
    }

    public static void Start()
    {
        // Cleared because Start may run again in the same process, as each test does, and a
        // leftover true would end Program's read loop at once.
        quit = false;
        SceneManager.LoadScene("Home");
    }

    // KeyCode names held together for a number of frames of 1/60 s (one if none is given), or the
    // name of a button on screen. Returns the status line, or a line telling what was wrong.
    public static string Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only a one-word command can name a button. A button under an inactive parent is not
        // found, since FindObjectsOfType skips inactive objects, so Close, Restart and Home work
        // only while their panel shows.
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => words.Length == 1 && b.name == words[0]);
        if (button)
        {
            button.onClick();
            return Status();
        }
        int frames = 1;
        // A trailing number is a frame count only after another word: "RightArrow 31" holds
        // RightArrow for 31 frames, while a lone "31" is tried as a key name.
        if (words.Length > 1 && int.TryParse(words[^1], out int count))
        {
            frames = count;
            words = words[..^1];
        }
        // A word counts as a key only if it parses and prints back as the same word, so "5", which
        // parses to a member with another name, maps to -1, the mark of a bad word.
        KeyCode[] keys = words.Select(w => Enum.TryParse(w, out KeyCode key) && key.ToString() == w ? key : (KeyCode)(-1)).ToArray();
        if (words.Length == 0 || frames < 1 || keys.Contains((KeyCode)(-1)))
            return "not a key or a button on screen: " + command.Trim();
        // None is left out of the held set, so "None 60" just lets 60 frames pass; Hold replaces
        // the earlier set, which releases the keys of the last command.
        Host.Hold(keys.Where(k => k != KeyCode.None).ToArray());
        // The keys count as pressed only in the first of these frames, as Step clears Input.down
        // at its end; "LeftArrow 80" is 80 frames, about 1.33 s.
        for (int i = 0; i < frames; i++)
            Host.Step(1f / 60f);
        return Status();
    }

    /// <summary>
    /// Counts use FindObjectsOfType, which skips inactive objects, so the inactive prefabs are not
    /// counted: key stays no until a key is spawned as an active copy.
    /// </summary>
    public static string Status()
    {
        string body = !player ? "no player" : FormattableString.Invariant(
            $"player ({player.transform.position.x:0.00}, {player.transform.position.y:0.00}) {player.currentMask}{(player.IsGrounded ? " grounded" : "")}");
        return $"{SceneManager.GetActiveScene().name} | {body} | bandits {Object.FindObjectsOfType<BanditEnemy>().Length}"
            + $" | key {YesNo(Object.FindObjectsOfType<KeyPickup>().Length > 0)} | gate {YesNo(Object.FindObjectsOfType<Gate>().Length > 0)}"
            + $" | win screen {YesNo(winScreen && winScreen.activeInHierarchy)} | tutorial {YesNo(tutorialPanel && tutorialPanel.activeInHierarchy)}";
    }

    static string YesNo(bool value)
    {
        return value ? "yes" : "no";
    }

    /// <summary>
    /// Close is a child of the panel, which starts inactive, so Run finds Close only after Tutorial
    /// shows the panel.
    /// </summary>
    static void BuildHome()
    {
        SceneLoader loader = new GameObject("SceneLoader").AddComponent<SceneLoader>();
        TutorialUI tutorial = new GameObject("TutorialUI").AddComponent<TutorialUI>();
        tutorialPanel = new GameObject("TutorialPanel");
        tutorialPanel.SetActive(false);
        tutorial.tutorialPanel = tutorialPanel;
        AddButton("Play", loader.LoadGameplay);
        AddButton("Tutorial", tutorial.ShowTutorial);
        AddButton("Close", tutorial.HideTutorial, tutorialPanel);
        AddButton("Quit", loader.QuitGame);
    }

    // The level, left to right: the key's range, bandit B behind a cracked wall, lava, the
    // player's start, a checkpoint under a moving wall, bandit A and the gate's place.
    static void BuildGameplay()
    {
        // 80 wide and 1 high, centred at y -0.5: the top is at y 0, so a 1-high body standing on
        // it has its centre at y 0.5.
        Box("Ground", 0f, -0.5f, 80f, 1f, false, GroundLayer);

        GameObject body = Box("Player", 0f, 0.5f, 1f, 1f, false, PlayerLayer);
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<Animator>();
        body.AddComponent<Rigidbody2D>().gravityScale = 3f;
        player = body.AddComponent<PlayerController>();
        player.groundCheck = Child(body, "GroundCheck", 0f, -0.5f);
        player.groundLayer = 1 << GroundLayer;
        PlayerAnimationController look = body.AddComponent<PlayerAnimationController>();
        look.normalSprite = new Sprite { name = "Normal" };
        look.rabbitSprite = new Sprite { name = "Rabbit" };
        look.birdSprite = new Sprite { name = "Bird" };
        look.turtleSprite = new Sprite { name = "Turtle" };
        PlayerShoot shoot = body.AddComponent<PlayerShoot>();
        shoot.shootPoint = Child(body, "ShootPoint", 0.8f, 0f);
        shoot.bulletPrefab = Prefab<PlayerBullet>("PlayerBullet", 0.2f, 0.2f);

        Box("Checkpoint", 3f, 1f, 1f, 2f, true).tag = "Checkpoint";
        GameObject lava = Box("Lava", -6f, 2f, 2f, 4f, true);
        lava.AddComponent<Lava>();
        Box("CrackedWall", -10f, 2f, 1f, 4f, false, WallLayer).AddComponent<CrackedWall>();
        MovingWall movingWall = Box("MovingWall", 6f, 5f, 2f, 1f).AddComponent<MovingWall>();
        movingWall.minX = 4f;
        movingWall.maxX = 8f;
        // AddBandit takes the start x, then the patrol limits: A starts at 10 and patrols to 16, B
        // starts at -14 between -16 and -12.
        AddBandit("BanditA", 10f, 10f, 16f);
        AddBandit("BanditB", -14f, -16f, -12f).visionRange = 12f;

        LevelManager level = new GameObject("LevelManager").AddComponent<LevelManager>();
        level.keyPrefab = Prefab<KeyPickup>("Key", 0.5f, 0.5f);
        level.gatePrefab = Prefab<Gate>("Gate", 1f, 4f);
        level.minX = -22f;
        level.maxX = -18f;
        level.spawnY = 0.5f;
        level.gateSpawnPos = new Vector3(20f, 2f, 0f);
        level.deactivateOnWin.Add(lava);
        level.deactivateOnWin.Add(movingWall.gameObject);
        SceneLoader loader = new GameObject("SceneLoader").AddComponent<SceneLoader>();
        winScreen = new GameObject("WinScreen");
        winScreen.SetActive(false);
        AddButton("Restart", loader.RestartGameplay, winScreen);
        AddButton("Home", loader.LoadHome, winScreen);
        level.winScreen = winScreen;

        CameraFollow follow = new GameObject("Main Camera").AddComponent<CameraFollow>();
        follow.target = body.transform;
        follow.minX = -12f;
        follow.maxX = 10f;
    }

    static BanditEnemy AddBandit(string name, float x, float minX, float maxX)
    {
        GameObject body = Box(name, x, 0.5f, 1f, 1f);
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<EnemyHealth>();
        BanditEnemy bandit = body.AddComponent<BanditEnemy>();
        bandit.minX = minX;
        bandit.maxX = maxX;
        bandit.playerLayer = 1 << PlayerLayer;
        bandit.wallLayer = 1 << WallLayer;
        bandit.shootPoint = Child(body, "ShootPoint", 0.8f, 0f);
        bandit.bulletPrefab = Prefab<EnemyBullet>("EnemyBullet", 0.2f, 0.2f);
        return bandit;
    }

    static GameObject Box(string name, float x, float y, float width, float height, bool isTrigger = false, int layer = 0)
    {
        GameObject box = new GameObject(name) { layer = layer };
        box.transform.position = new Vector3(x, y, 0f);
        BoxCollider2D collider = box.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = isTrigger;
        return box;
    }

    // A prefab is kept in the scene as an inactive object.
    static GameObject Prefab<T>(string name, float width, float height) where T : MonoBehaviour, new()
    {
        // The object is made inactive before the component is added, so AddComponent sends it no
        // Awake; each copy made by Instantiate gets its Awake instead.
        GameObject prefab = Box(name, 0f, 0f, width, height, true);
        prefab.SetActive(false);
        prefab.AddComponent<T>();
        return prefab;
    }

    static Transform Child(GameObject parent, string name, float x, float y)
    {
        Transform child = new GameObject(name).transform;
        child.SetParent(parent.transform);
        child.localPosition = new Vector3(x, y, 0f);
        return child;
    }

    static void AddButton(string name, Action onClick, GameObject parent = null)
    {
        GameObject button = new GameObject(name);
        if (parent)
            button.transform.SetParent(parent.transform);
        button.AddComponent<Button>().onClick = onClick;
    }
}
