// Does the Unity player's part: builds the scenes and plays a frame of 0.1 s an input line.
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static System.Reflection.BindingFlags;

public static class Program
{
    /// <summary>
    /// Registers each scene as a builder that Engine runs when a load takes effect; Main and the
    /// tests call this before loading anything.
    /// </summary>
    public static void AddScenes()
    {
        Engine.scenes["MainMenu"] = () =>
        {
            var music = new GameObject().AddComponent<DontDestroyOnloadScript>();
            music.gameObject.AddComponent<AudioSource>();
            music.happyClip = new AudioClip { name = "happy" };
            music.sadClip = new AudioClip { name = "sad" };
            new GameObject().AddComponent<MainMenuScript>();
        };
        Engine.scenes["Credits"] = () => new GameObject().AddComponent<MainMenuScript>();
        Engine.scenes["Samsara"] = Samsara;
    }

    static void Samsara()
    {
        var camera = new GameObject();
        camera.AddComponent<Camera>();
        camera.AddComponent<PostProcessVolume>();
        camera.AddComponent<CameraFollowScript>();
        var ui = camera.AddComponent<LevelUIScript>();
        // All three photo images sit on the camera object and start disabled; the output names one
        // only once it is enabled.
        ui.photo_jump = Hidden(ui);
        ui.photo_push = Hidden(ui);
        ui.photo_win = Hidden(ui);

        var player = Box(0, 0, 1, 1);
        // Left inactive, so it takes no part until activated; the game manager receives it as
        // playerPrefab.
        player.SetActive(false);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        // The child sits 0.6 below the player's centre, so 0.1 under the feet of this 1-tall box.
        var groundCheck = Object.Instantiate(new GameObject(), player.transform).transform;
        groundCheck.localPosition = new Vector3(0, -0.6f, 0);
        // groundCheck is private, so reflection sets it; if the field is renamed, GetField returns
        // null and the SetValue call throws.
        typeof(PlayerControllerScript).GetField("groundCheck", NonPublic | Instance).SetValue(player.AddComponent<PlayerControllerScript>(), groundCheck);
        var gameManagerScript = camera.AddComponent<GameManagerScript>();
        typeof(GameManagerScript).GetField("nmbrShadeSteps", NonPublic | Instance).SetValue(gameManagerScript, 4f);
        gameManagerScript.playerPrefab = player;
        gameManagerScript.spawnPoint = new GameObject().transform;
        gameManagerScript.spawnPoint.position = new Vector3(0, 0.5f, 0);

        // Main ground spans x -2 to 10 with its top at y 0, so the 1-tall photos and box centred
        // at y 0.5 rest on it.
        Box(4, -0.5f, 12, 1);
        Box(2.2f, 0.5f, 1, 1, "Photo_Jump");
        Box(4, 0.5f, 1, 1, "Photo_GrabPush");
        var box = Box(7, 0.5f, 1, 1);
        box.tag = "pushable";
        box.AddComponent<Rigidbody2D>();
        box.AddComponent<FixedJoint2D>().enabled = false;
        box.AddComponent<BoxMoveScript>();
        // The killzone fills y -10 to -2 under x 10 to 13, the span the disappearing platform
        // covers at ground height; ground resumes from x 13 to 20, with the finish photo at 15.
        Box(11.5f, -6, 3, 8, "Killzone");
        Box(11.5f, -0.5f, 3, 1).AddComponent<DisappearingPlattformScript>();
        Box(16.5f, -0.5f, 7, 1);
        Box(15, 0.5f, 1, 1, "Photo_Finish");
    }

    public static void Main()
    {
        AddScenes();
        // LoadScene only records the name; this first frame builds the menu before any input is
        // read.
        SceneManager.LoadScene("MainMenu");
        Engine.Frame(0.1f);
        for (string line; !Engine.quit && (line = System.Console.ReadLine()) != null;)
        {
            // On a menu, a line naming a public Click method in any case is a button press (exit
            // calls ClickEXit); the line is then cleared so its text is not also held as keys.
            if (Object.FindObjectOfType<MainMenuScript>() is { } menu && typeof(MainMenuScript).GetMethod("Click" + line, Public | Instance | IgnoreCase) is { } button)
            {
                button.Invoke(menu, null);
                line = "";
            }
            // Spaces separate keys held together for this frame: "e d" holds e and d.
            Engine.Frame(0.1f, line.Split());
            var shown = Engine.scene + " " + Object.FindObjectOfType<AudioSource>().clip.name;
            if (Object.FindObjectOfType<GameManagerScript>() is { } gameManagerScript)
            {
                var player = gameManagerScript.player;
                var ui = Object.FindObjectOfType<LevelUIScript>();
                // In the level, the line adds the player position to one decimal, the
                // post-processing weight after grey, then one word per enabled photo and per true
                // animator flag; Trim drops the leading space for GetBool while the output keeps
                // it as a separator.
                shown += $" {player.transform.position.x:0.0},{player.transform.position.y:0.0} grey {Object.FindObjectOfType<PostProcessVolume>().weight}"
                    + (ui.photo_jump.enabled ? " jump" : "") + (ui.photo_push.enabled ? " push" : "") + (ui.photo_win.enabled ? " win" : "")
                    + string.Concat(new[] { " isMoving", " isJumping", " isPushing" }.Where(f => player.GetComponent<Animator>().GetBool(f.Trim())));
            }
            System.Console.WriteLine(shown);
        }
    }

    static Image Hidden(Component ui)
    {
        var image = ui.gameObject.AddComponent<Image>();
        image.enabled = false;
        return image;
    }

    static GameObject Box(float x, float y, float width, float height, string tag = "Untagged")
    {
        // Untagged boxes go on the Ground layer as solid ground; tagged ones stay on layer 0,
        // which makes their collider a trigger, as for Photo_Jump or Killzone.
        var box = new GameObject { tag = tag, layer = tag == "Untagged" ? LayerMask.NameToLayer("Ground") : 0 };
        box.transform.position = new Vector3(x, y, 0);
        var collider = box.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = box.layer == 0;
        box.AddComponent<SpriteRenderer>();
        return box;
    }
}
