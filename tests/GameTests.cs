/*
 * Plays the level and menus through Engine in 0.1 s frames and checks scenes, clips, positions,
 * weights and flags. The constructor registers the scenes and loads MainMenu, then Samsara, so
 * every test starts in the level. Engine's fields are static and carry over between tests; a load
 * drops only objects not marked kept.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
    static Transform Player => Find<GameManagerScript>().player.transform;
    static float Weight => Find<PostProcessVolume>().weight;

    public GameTests()
    {
        Program.AddScenes();
        Load("MainMenu");
        Load("Samsara");
    }

    static T Find<T>() => Object.FindObjectOfType<T>();

    /// <summary>
    /// LoadScene only records the name: the first frame builds the scene at its end and runs Awake,
    /// and the second runs Start and the first updates.
    /// </summary>
    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Frames(2);
    }

    /// <summary>
    /// Every frame of a call holds the same keys, so GetKeyDown fires only in the first; for
    /// example, Frames(2, "e") presses e once if the frame before held no e.
    /// </summary>
    static void Frames(int count, params string[] keys)
    {
        for (var i = 0; i < count; i++)
        {
            Engine.Frame(0.1f, keys);
        }
    }

    [Fact]
    public void Menu()
    {
        Load("MainMenu");
        Find<MainMenuScript>().ClickCredits();
        Frames(1);
        Assert.Equal("Credits", Engine.scene);
        Find<MainMenuScript>().ClickBack();
        Frames(1);
        Assert.Equal("MainMenu", Engine.scene);
        // Frame never checks quit, so after both clicks one frame still switches to Samsara.
        Find<MainMenuScript>().ClickEXit();
        Find<MainMenuScript>().ClickStart();
        Frames(1);
        Assert.Equal(("Samsara", true), (Engine.scene, Engine.quit));
    }

    [Fact]
    public void Music()
    {
        var music = Find<AudioSource>();
        Assert.Equal("sad", music.clip.name);
        Frames(1, "escape");
        Frames(1);
        Assert.Equal(("MainMenu", "happy"), (Engine.scene, music.clip.name));
        Object.Destroy(music.gameObject);
        Assert.False(Find<AudioSource>());
    }

    [Fact]
    public void LevelStartAndGreyscale()
    {
        Assert.Equal((new Vector3(0, 0.5f, 0), 0.75f), (Player.position, Weight));
        for (var i = 0; i < 4; i++)
        {
            // Alternating return with an empty frame makes each return a fresh key-down.
            Frames(1, "return");
            Frames(1);
        }
        Assert.Equal(0, Weight);
    }

    [Fact]
    public void CameraFollows()
    {
        Frames(60);
        Frames(1, "d");
        var position = Find<Camera>().transform.position;
        Assert.Equal(0.0375, position.x, 3);
        Assert.Equal(-5, position.z, 2);
    }

    [Fact]
    public void Walking()
    {
        var animator = Player.GetComponent<Animator>();
        Frames(1, "left");
        Assert.Equal((-0.3f, -1), (Player.position.x, Player.localScale.x));
        Frames(1, "d");
        Assert.Equal((1, true), (Player.localScale.x, animator.GetBool("isMoving")));
        Frames(1);
        Assert.Equal((0, false), (Player.position.x, animator.GetBool("isMoving")));
    }

    [Fact]
    public void Jumping()
    {
        Frames(1, "space");
        Frames(6, "d");
        Frames(1, "space");
        Frames(1);
        Frames(2, "space");
        Assert.Equal(2.01, Player.position.y, 2);
    }

    [Fact]
    public void Photos()
    {
        // Mask 1 keeps only layer 0, the tagged triggers; going right from x 1, the first sample
        // inside Photo_Jump (x 1.7 to 2.7) is at x 1.7.
        var photo = Physics2D.Raycast(new Vector2(1, 0.5f), Vector2.right, 2, 1).collider;
        var picture = Find<LevelUIScript>().photo_jump;
        Frames(6, "d");
        Assert.Equal((0.5f, 0.5f, true), (Weight, photo.GetComponent<SpriteRenderer>().color.a, picture.enabled));
        // 22 frames are 2.2 s; by then the picture is hidden again, and 4 frames later the photo
        // object tests false.
        Frames(22);
        Assert.False(picture.enabled);
        Frames(4);
        Assert.False(photo);
    }

    [Fact]
    public void GrabAndPush()
    {
        var box = Find<BoxMoveScript>();
        // At x 6.3 the player (5.8 to 6.8) overlaps the box (6.5 to 7.5), yet holding e starts no
        // push.
        Player.position = new Vector3(6.3f, 0.5f, 0);
        Frames(2, "e");
        Assert.False(box.beingPushed);
        Player.position = new Vector3(4, 0.5f, 0);
        Frames(8, "d");
        Assert.Equal(Color.yellow, box.GetComponent<SpriteRenderer>().color);
        Frames(1, "e");
        Frames(6, "e", "d");
        Frames(1, "e", "a");
        Assert.Equal(1, Player.localScale.x);
        Frames(5, "a");
        Assert.Equal(8.5, box.transform.position.x, 3);
        Assert.Equal((false, Color.white), (box.GetComponent<FixedJoint2D>().enabled, box.GetComponent<SpriteRenderer>().color));
    }

    [Fact]
    public void Killzone()
    {
        // The killzone spans y -10 to -2, just under the placed centre at -1.5; within five frames
        // the player is back at the spawn point.
        Player.position = new Vector3(11.5f, -1.5f, 0);
        Frames(5);
        Assert.Equal(new Vector3(0, 0.5f, 0), Player.position);
    }

    [Fact]
    public void Win()
    {
        Frames(49, "d");
        Assert.Equal(("happy", true), (Find<AudioSource>().clip.name, Find<LevelUIScript>().photo_win.enabled));
        Frames(101);
        Assert.Equal("MainMenu", Engine.scene);
    }

    [Fact]
    public void DisappearingPlatform()
    {
        var platform = Find<DisappearingPlattformScript>().GetComponent<BoxCollider2D>();
        // Waits at most 83 frames for the platform's collider to switch off, then checks that the
        // sprite is off too.
        for (var i = 0; i < 83 && platform.enabled; i++)
        {
            Frames(1);
        }
        Assert.False(platform.enabled || platform.GetComponent<SpriteRenderer>().enabled);
        Frames(21);
        Assert.True(platform.enabled);
    }
}
