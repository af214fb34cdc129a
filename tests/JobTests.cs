// The jobs and the rules they rest on, run through the start's scene setups. Clicks are on a 1104x621 screen.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Runs before each test: the engine, input and settings are static, so each test starts from
    /// the program's scenes, a fresh empty prefs file and no held input; pressed keys and clicks
    /// need no reset, as every frame clears them.
    /// </summary>
    public JobTests()
    {
        Engine.Scenes = Program.Scenes;
        PlayerPrefs.path = Path.GetTempFileName();
        Time.timeScale = 1;
        Input.held.Clear();
        Input.buttons.Clear();
        Input.axes.Clear();
        Engine.Asked.Clear();
    }

    /// <summary>
    /// One frame after loading, so Start and the first OnGUI of the scene have run.
    /// </summary>
    static void Load(int scene)
    {
        Engine.Load(scene);
        Program.Run(1);
    }

    /// <summary>
    /// The click lasts one frame, and the first button that contains it uses it up.
    /// </summary>
    static void Click(float x, float y)
    {
        Input.click = new Vector2(x, y);
        Program.Run(1);
    }

    static T Find<T>() where T : Object => (T)Object.FindObjectOfType(typeof(T));

    static bool Drawn(string what) => Engine.Drawn.Any(drawn => drawn.StartsWith(what));

    static bool Label(string text) => Drawn($"label \"{text}\"");

    [Fact]
    public void SplashShowsBannerAndLoadsMenuOnlyAfterThreeSeconds()
    {
        Load(0);
        Assert.True(Drawn("texture splash at (0,0 1104x621)"));
        Assert.Contains("ad: banner", Engine.Asked);
        // The first frame ran at clock 0; 47 more bring it to 48/16 = 3.0, so a timer set three
        // seconds after the first frame falls due only in the next one, which Run follows with a
        // frame of the loaded menu.
        Program.Run((int)(3 / Program.Step) - 1);
        Assert.Equal("SplashScene", Application.loadedLevelName);
        Program.Run(1);
        Assert.Equal("MainMenuScene", Application.loadedLevelName);
        Assert.Contains("activity indicator Large", Engine.Asked);
    }

    [Theory]
    [InlineData("OFF", 0f, "style 4")]
    [InlineData(null, 1f, "style 3")]
    public void MenuStartRestoresSavedMusicAndSound(string saved, float volume, string soundStyle)
    {
        if (saved != null)
        {
            PlayerPrefs.SetString("MusicStatus", saved);
            PlayerPrefs.SetString("SoundStatus", saved);
        }
        // Start from the opposite volume, so the assertion shows that Start set it rather than
        // left it.
        AudioListener.volume = 1 - volume;
        Load(1);
        Assert.Equal(volume, AudioListener.volume);
        Assert.Contains("ad: startup interstitial", Engine.Asked);
        // The Setting button; the sound toggle it opens shows the restored status through its
        // style.
        Click(300, 330);
        Assert.True(Drawn("button \"\" " + soundStyle + " at (600,240 80x40)"));
    }

    [Fact]
    public void MenuButtonsOpenTheStoreAndPlayTheGame()
    {
        Load(1);
        Assert.True(Drawn("texture menu at (0,0 1104x621)"));
        Assert.True(Label("Play Game") && Label("Setting") && Label("More Apps"));
        Click(300, 390);
        Assert.Contains("open URL https://play.google.com/store/apps/developer?id=DalvaRia", Engine.Asked);
        Click(300, 270);
        Assert.Equal("GameScene", Application.loadedLevelName);
        Assert.Contains("activity indicator Large", Engine.Asked);
    }

    [Fact]
    public void SettingsTogglesFlipAndSaveAtOnceAndCloseBackToMenu()
    {
        Load(1);
        Click(300, 330);
        Assert.True(Label("Game Setting"));
        foreach (string status in new[] { "OFF", "ON" })
        {
            // First the sound toggle, then the music one; the first round turns both OFF, the
            // second back ON.
            Click(640, 260);
            Click(640, 320);
            // One more frame so the toggles are drawn with their new styles.
            Program.Run(1);
            PlayerPrefs.path = PlayerPrefs.path; // read back from the file, as after a restart
            Assert.Equal(status, PlayerPrefs.GetString("SoundStatus"));
            Assert.Equal(status, PlayerPrefs.GetString("MusicStatus"));
            Assert.Equal(status == "ON" ? 1f : 0f, AudioListener.volume);
            Assert.True(Drawn("button \"\" " + (status == "ON" ? "style 3" : "style 4") + " at (600,300 80x40)"));
        }
        Click(540, 395);
        // The click closes the settings; the next frame draws the menu again.
        Program.Run(1);
        Assert.True(Label("Play Game"));
    }

    [Fact]
    public void HudShowsCountsAndPausesOnlyWhereTheScaledButtonIs()
    {
        Load(2);
        GameManager manager = Find<GameManager>();
        manager.Killed = 3;
        manager.Score = 120;
        Find<PlayerController>().Active = false;
        GameUI ui = Find<GameUI>();
        // The test expects a frame in play mode to make the player active again, though this click
        // misses every button.
        Click(2030, 55);
        // The pause button lands at (1000,25 60x60) on screen: 2030,55 lies past its right edge at
        // 1060, and 1030,55 in the next click falls inside.
        Assert.True(Drawn("button \"\" style 1 at (1000,25 60x60)"));
        Assert.Equal(0, ui.Mode);
        Assert.True(Find<PlayerController>().Active);
        Assert.True(Drawn("texture score_board at (425,25 250x75)"));
        Assert.True(Label("Killed   3") && Label("Score  120"));
        Click(1030, 55);
        Assert.Equal(2, ui.Mode);
        Assert.False(ui.control.activeSelf);
        Assert.Contains("ad: interstitial", Engine.Asked);
    }

    [Fact]
    public void EscapePausesToo()
    {
        Load(2);
        // A pressed key counts only for the one frame that follows.
        Input.pressed.Add(KeyCode.Escape);
        Program.Run(1);
        Assert.Equal(2, Find<GameUI>().Mode);
        Assert.False(Find<GameUI>().control.activeSelf);
    }

    [Theory]
    [InlineData(425, 270, null)]
    [InlineData(715, 270, "MainMenuScene")]
    [InlineData(565, 330, "GameScene")]
    public void PauseFreezesTimeAndEachExitRestartsIt(float x, float y, string loads)
    {
        Load(2);
        GameUI ui = Find<GameUI>();
        Assert.True(Screen.lockCursor);
        Click(1030, 55);
        // A frame after the click, so the pause screen is drawn before its state is checked.
        Program.Run(1);
        Assert.False(Find<PlayerController>().Active);
        Assert.False(Screen.lockCursor);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Label("Game Pause"));
        Click(x, y);
        Assert.Equal(1f, Time.timeScale);
        if (loads == null)
            Assert.True(ui.Mode == 0 && ui.control.activeSelf);
        else
            Assert.Contains("load level " + loads, Engine.Asked);
    }

    [Fact]
    public void GameOverShowsOneInterstitialThenRestartsOrLeaves()
    {
        Load(2);
        Find<GameUI>().Mode = 1;
        // Five frames in game over, yet the interstitial must be asked for only once.
        Program.Run(5);
        Assert.False(Find<PlayerController>().Active);
        Assert.False(Screen.lockCursor);
        Assert.False(Find<GameUI>().control.activeSelf);
        Assert.True(Label("Game Over"));
        Assert.Single(Engine.Asked, asked => asked == "ad: interstitial");
        Click(425, 270);
        Assert.Contains("load level GameScene", Engine.Asked);
        // The restart reloaded the scene, so game over is set again to try the other exit.
        Find<GameUI>().Mode = 1;
        Click(715, 270);
        Assert.Equal("MainMenuScene", Application.loadedLevelName);
    }

    [Fact]
    public void FlightControlsSteerSpeedUpAndFireOnlyWhileActive()
    {
        Load(2);
        FlightSystem flight = Find<FlightSystem>();
        WeaponController weapon = Find<WeaponController>();
        float speed = flight.Speed;
        Input.axes["Mouse X"] = 0.5f;
        Input.axes["Mouse Y"] = -0.5f;
        // Held A and W, both mouse axes and Fire1 all act in the one frame that follows.
        Input.held.UnionWith(new[] { KeyCode.A, KeyCode.W });
        Input.buttons.Add("Fire1");
        Program.Run(1);
        Assert.True(Screen.lockCursor);
        Assert.True(flight.Roll > 0 && flight.Pitch < 0 && flight.Yaw < 0 && flight.Speed > speed);
        Assert.Equal(1, weapon.Launched);
        float yaw = flight.Yaw;
        Input.held.Add(KeyCode.D);
        Program.Run(1);
        Assert.Equal(yaw, flight.Yaw); // A and D both turned
        Input.held.Remove(KeyCode.A);
        // From Speed 20 with Acceleration 1, forty speed-ups reach SpeedMax 60 and SpeedUp clamps
        // there, so 100 frames end at the cap while D alone turns yaw positive.
        Program.Run(100);
        Assert.True(flight.Yaw > 0);
        Assert.Equal(flight.SpeedMax, flight.Speed);

        Input.pressed.Add(KeyCode.Escape);
        // Two frames let the pause take hold; three more with every input still held must change
        // nothing, and Launched is compared as a float.
        Program.Run(2);
        float[] before = { flight.Speed, flight.Pitch, flight.Yaw, flight.Roll, weapon.Launched };
        Program.Run(3);
        Assert.Equal(before, new[] { flight.Speed, flight.Pitch, flight.Yaw, flight.Roll, weapon.Launched });
    }

    [Fact]
    public void PlayerWithoutFlightSystemIgnoresInput()
    {
        // Engine.Load without a frame, so the FlightSystem is gone before any Start runs.
        Engine.Load(2);
        PlayerController player = Find<PlayerController>();
        player.gameObject.components.RemoveAll(component => component is FlightSystem);
        // Reset because the lock is static and earlier tests leave it set; it must stay off.
        Screen.lockCursor = false;
        Input.buttons.Add("Fire1");
        Program.Run(2);
        Assert.False(Screen.lockCursor);
        Assert.Equal(0, player.GetComponent<WeaponController>().Launched);
    }
}
