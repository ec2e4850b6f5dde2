/*
 * Tests start-up up to the title screen: the splash and loading screens, logo files that replace
 * the splashes, localized strings, creating, saving and deleting profiles, checking names, the
 * options window and the title screen's flow. Each test starts a fresh engine through GameTest's
 * Start, Boot or ToTitle on its own persistent folder. It drives the game with host lines through
 * Do, or with EngineLoop frames and held keys, and it reads results from the controllers'
 * singletons and from the current profile through Player.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void SplashScreensShowInTurnThenTheLoadingScreenLoadsTitle()
    {
        // Start only loads the Loader scene and does not call GameHost.Boot, so the splash
        // sequence can be checked from its first frame.
        Start();
        var splash = Find<SplashScreenController>();
        Assert.True(splash.SplashScreenObjects[0].activeSelf);

        // After 3.8 seconds of frames, the first splash has given way to the second.
        EngineLoop.Run(3.8f);
        Assert.False(splash.SplashScreenObjects[0].activeSelf);
        Assert.True(splash.SplashScreenObjects[1].activeSelf);

        // Any key skips to the next splash screen; past the last every service is ready.
        EngineLoop.KeysDown.Add(KeyCode.Space);
        EngineLoop.Frame();
        var loading = Find<LoadingScreen>();
        Assert.True(loading.gameObject.activeSelf);

        // After 2.4 seconds the scene is still Loader. The switch to Title only shows once
        // GameHost.Settle has run, so the load has to be settled before it can be asserted.
        EngineLoop.Run(2.4f);
        Assert.Equal(Scenes.Loader, Scene);
        GameHost.Settle();
        Assert.Equal(Scenes.Title, Scene);
        Assert.False(loading.gameObject.activeSelf);
    }

    [Fact]
    public void LogosBesideTheDataFolderReplaceTheSplashScreens()
    {
        // The assets are copied under Folder, so Folder/logo sits beside the Folder/Assets data
        // path that Start is given.
        string assets = CopyAssets();
        Directory.CreateDirectory(Path.Combine(Folder, "logo"));
        // The 12 by 7 size is what the asserts below look for: the splash takes the logo's width
        // as its texture width and its pixel size as its sizeDelta.
        File.WriteAllBytes(Path.Combine(Folder, "logo", "1.png"), new Texture2D(12, 7).EncodeToPNG());

        Start(assets);
        EngineLoop.Frame();

        var splash = Find<SplashScreenController>();
        // One logo file gives exactly one splash screen, in place of the scene's own.
        Assert.Equal(1, splash.SplashScreenCount);
        Assert.Equal(12, splash.SplashScreenImages[0].sprite.texture.width);
        Assert.Equal(new Vector2(12, 7), splash.SplashScreenTransfroms[0].sizeDelta);
    }

    [Fact]
    public void StringsAreReadAndPutIntoTheTexts()
    {
        Boot();

        // The title is read through GameFixture's WindowTitle, which calls user32, so this assert
        // needs Windows.
        Assert.Equal("Colour Grid", WindowTitle());
        Assert.Equal("Meadow", Localizator.GetText("world_1_name"));
        // A key with no string comes back unchanged as the key itself.
        Assert.Equal("no_such_key", Localizator.GetText("no_such_key"));
        // Each "%s" in the stored string is replaced with the argument, which gives "Welcome,
        // Bob!".
        Assert.Equal("Welcome, Bob!", Localizator.GetRegexText("title_player_welcome_txt", "%s", "Bob"));
        // The three kinds of localizing component (mesh text, text and the Temp module) each
        // receive their string at boot.
        Assert.Equal("PLAY", Find<LocalizationController>().LocalizationKeys[0].LocalizableMeshText.text);
        Assert.Equal("Options", Find<LocalizationText>().LocalizableText.text);
        Assert.Equal("Exit", Find<Temp.LocalizationModule>().LocalizableText.text);
    }
}

public class ProfileTests : GameTest
{
    [Fact]
    public void AProfileIsCreatedSavedSelectedDeletedAndLoadedAtTheNextStart()
    {
        // No profiles file exists yet in the new persistent folder, so boot opens the create
        // window.
        Boot();
        var players = PlayerController.Instance;
        Assert.True(players.CreatePlayerWindow.activeSelf);

        players.PlayerNameInputField.text = "Anna";
        // CreatePlayer is called without an argument, so the name comes from the input field set
        // above.
        Do("PlayerController.CreatePlayer");
        Assert.False(players.CreatePlayerWindow.activeSelf);
        Assert.Equal("Anna", Player.Name);
        // A new profile has 5 worlds of 30 levels each. Only world 1 is open, and in it only level
        // 1.
        Assert.Equal(5, Player.WorldsData.Count);
        Assert.All(Player.WorldsData, world => Assert.Equal(30, world.LevelsData.Count));
        Assert.Equal(new[] { true, false }, Player.WorldsData[0].LevelsData.Take(2).Select(l => l.IsOpen));
        Assert.False(Player.WorldsData[1].IsOpen || Player.WorldsData[1].LevelsData[0].IsOpen);
        Assert.Equal(new[] { 1, 1, 4, 16, 20, 2 }, new[] { Player.ComicsStates, Player.DialogsShowedStates, Player.PrecastObjectsStates,
            Player.PrecastObjectsPartsStates, Player.OtherEvents, Player.TutorialStates }.Select(l => l.Count));

        // Bob is created, SelectPlayer 0 selects Anna as the first profile, and DeletePlayer
        // removes her, which leaves Bob as both the current profile and the only one.
        Do("PlayerController.CreatePlayer Bob", "PlayerController.SelectPlayer 0", "PlayerController.DeletePlayer");
        Assert.Equal("Bob", Player.Name);
        Assert.Equal(new[] { "Bob" }, players.Players.Select(p => p.Name));

        // Boot calls Start again with the same Persistent folder, so the profiles come back from
        // the file saved before.
        Boot();
        Assert.Equal("Bob", PlayerController.Instance.CurrentPlayerData.Name);
        Assert.False(PlayerController.Instance.CreatePlayerWindow.activeSelf);

        // A cut-off profiles file starts as if there were none.
        File.WriteAllText(Path.Combine(Persistent, "Players"), "[{\"Name\":\"Bo");
        Boot();
        // The game still reaches Title instead of failing on the broken file.
        Assert.Equal(Scenes.Title, Scene);
        Assert.True(PlayerController.Instance.CreatePlayerWindow.activeSelf);
    }

    [Fact]
    public void NamesAreCheckedAsTyped()
    {
        ToTitle();
        var players = PlayerController.Instance;
        // The input field raises onValueChanged on each text set, so the name is checked as soon
        // as it is typed. All four names must disable the create button.
        foreach (var name in new[] { "", " ", "An*na", "anna " })
        {
            players.PlayerNameInputField.text = name;
            // The name is passed as the assert's message, so a failure shows which name got
            // through.
            Assert.True(players.PlayerCreateWindowButton.OnDisabled, name);
        }
        // This runs after the last name, "anna ", so that name counts as matching the existing
        // profile Anna.
        Assert.True(players.ExistPlayerTextObject.activeSelf);

        // Letters, a space and a digit are accepted.
        players.PlayerNameInputField.text = "Bob 2";
        Assert.False(players.PlayerCreateWindowButton.OnDisabled);
        Assert.False(players.ExistPlayerTextObject.activeSelf);
    }
}

public class OptionsTests : GameTest
{
    [Fact]
    public void OptionsSetTheVolumesTogglesAndTextureAndAreSavedOnClose()
    {
        ToTitle();
        var options = Options.Instance;
        var audio = AudioController.Instance;
        Do("TitleController.EnableOptions");
        Assert.True(options.OptionsWindow.activeSelf);

        // Slider values 7 and 3 become volumes 0.7 and 0.3, that is, a tenth of the slider value.
        options.MusicSlider.value = 7;
        options.SoundSlider.value = 3;
        options.GameCursorToggle.isOn = false;
        options.AdvancedModeToggle.isOn = true;
        // Index 1 selects the second texture, so only the second checkmark is on.
        Do("Options.SelectTexure 1");
        Assert.Equal(0.7f, audio.Track.volume, 3);
        Assert.Equal(0.3f, audio.Sounds[0].Source.volume, 3);
        // Turning Advanced on turns Casual off and changes the description text.
        Assert.Equal(Difficulty.Advenced, options.DifficultyMode);
        Assert.False(options.CasualModeToggle.isOn);
        Assert.Equal("Advanced: no numbers are marked for you.", options.DifficultyDiscriptionText.text);
        Assert.Equal(new[] { false, true }, options.CellTexturesCheckmarks.Select(c => c.activeSelf));

        options.FullScreenToggle.isOn = false;
        // The fullscreen change reaches the profile only after a frame has run, not at once when
        // the toggle is set.
        EngineLoop.Frame();
        Assert.False(Player.IsFullscreen);

        // Closing the window saves the options. The next Boot reloads them from disk and checks
        // all six values.
        Do("Options.EnableOptionsWindow false");
        Boot();
        Assert.Equal((0.7f, 0.3f, false, Difficulty.Advenced, 1, false),
                     (Player.MusicVolume, Player.SoundVolume, Player.IsCustomCursor, Player.DifficultyMode, Player.SelectedTextureIndex, Player.IsFullscreen));
        Assert.Equal("Advanced: no numbers are marked for you.", Options.Instance.DifficultyDiscriptionText.text);
    }

    [Fact]
    public void CasualAndAdvancedExcludeEachOther()
    {
        ToTitle();
        var options = Options.Instance;
        // Casual and Advanced always keep exactly one of the two on: turning Casual off turns
        // Advanced on, and the difficulty follows.
        options.CasualModeToggle.isOn = true;
        Assert.Equal((true, false, Difficulty.Casual), (options.CasualModeToggle.isOn, options.AdvancedModeToggle.isOn, Player.DifficultyMode));

        options.CasualModeToggle.isOn = false;
        Assert.Equal((false, true, Difficulty.Advenced), (options.CasualModeToggle.isOn, options.AdvancedModeToggle.isOn, Player.DifficultyMode));
    }
}

public class TitleTests : GameTest
{
    [Fact]
    public void TitleWelcomesTheProfileAsksTheDifficultyOnceAndLoadsTheMap()
    {
        ToTitle();
        var title = TitleController.Instance;
        // The welcome uses the same "%s" pattern as title_player_welcome_txt, filled with the
        // profile's name.
        Assert.Equal("Welcome, Anna!", title.WelcomeText.text);

        var mover = Find<TitleObjectMover>();
        // With the pointer at 1366, 768, the back object has reached (3, 2.5, 0) after 2 seconds.
        Do("mouse 1366 768", "wait 2");
        Assert.Equal(new Vector3(3f, 2.5f, 0), mover.BackObject.transform.localPosition);

        Do("TitleController.EnableExitWindow true");
        Assert.True(title.ExitWindow.activeSelf);

        // The first Play with a new profile opens the difficulty window instead of the map, with
        // Casual preselected. The second Play, after the window is closed, loads the Map.
        Do("TitleController.Play");
        Assert.True(title.DifficultyWindow.activeSelf);
        Assert.Equal(Difficulty.Casual, Player.DifficultyMode);
        Do("TitleController.EnableDifficultyWindow false", "TitleController.Play");
        Assert.Equal(Scenes.Map, Scene);

        // Going back to the title and then exiting only sets EngineLoop.QuitRequested.
        Do("MapController.BackToTitle", "TitleController.ExitGame");
        Assert.True(EngineLoop.QuitRequested);
    }
}
