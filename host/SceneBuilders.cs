// The game's four scenes as Unity would deserialize them from their scene files: the game's own
// components on GameObjects, their serialized fields given objects, the UI events wired to the
// handlers that the scenes' buttons, toggles, sliders and input field call, and the few values
// that the jobs need. Art is blank: sprites are named placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Register hands each builder below to SceneManager under its scene name. GameHost.Start calls it
/// before loading the Loader scene, so every builder has to be in place before the first LoadScene.
/// </summary>
public static class SceneBuilders
{
    public static void Register()
    {
        SceneManager.RegisterScene(Scenes.Loader, Loader);
        SceneManager.RegisterScene(Scenes.Title, Title);
        SceneManager.RegisterScene(Scenes.Map, Map);
        SceneManager.RegisterScene(Scenes.Gameplay, Gameplay);
    }

    private static void Loader()
    {
        // Add fills the controller's empty serialized references. The loop then adds the two
        // splash images, which start inactive. Each one goes into three parallel lists at the same
        // index.
        var splash = Add<SplashScreenController>("Splash Screens");
        for (int i = 1; i <= 2; i++)
        {
            var screen = Add<Image>("Splash " + i, splash.transform, false);
            splash.SplashScreenObjects.Add(screen.gameObject);
            splash.SplashScreenImages.Add(screen);
            splash.SplashScreenTransfroms.Add((RectTransform)screen.transform);
        }
        // This matches the two screens the loop made.
        splash.SplashScreenCount = 2;

        var game = Add<Game>("Game");
        // These numbers fit together. The 5 worlds of 30 levels make the 150 levels. The Map scene
        // builds 30 level buttons for world 1, and the level backgrounds in Gameplay end at 30,
        // 60, 90, 120 and 150.
        game.GameplaySettings = ScriptableObject.CreateInstance<GameplaySettings>();
        game.GameplaySettings.WorldsCount = 5;
        game.GameplaySettings.LevelsCount = 150;
        game.GameplaySettings.LevelsInWorldCount = 30;
        game.GameplaySettings.MaximumStarsCount = 3;
        game.GameplaySettings.ComicsCount = 1;
        game.GameplaySettings.DialogsCount = 1;
        game.GameplaySettings.PrecastObjectsCount = 4;
        game.GameplaySettings.PrecastObjectsPartsCount = 16;
        game.GameplaySettings.OtherEventsCount = 20;
        game.GameplaySettings.TutorialStatesCount = 2;
        game.LanguageName = "English";

        var player = Add<PlayerController>("Player Controller");
        // Add made these windows as active children. Hiding them makes the loader start with no
        // player window open.
        Hide(player.PlayersWindow, player.CreatePlayerWindow, player.DeletePlayerWindow, player.ExistPlayerTextObject);
        for (int i = 1; i <= 3; i++)
        {
            // Three player slots sit under the players window. The name text and border of slot n
            // share index n - 1 with its button in the lists.
            var button = Child("Player " + i, player.PlayersWindow.transform);
            player.PlayersButtons.Add(button);
            player.PlayersNamesTexts.Add(Add<TextMeshProUGUI>("Player Name " + i, button.transform));
            player.PlayersBorders.Add(Add<Image>("Border " + i, button.transform));
        }
        player.PlayerNameInputField.onValueChanged.AddListener(player.PlayerNameInputFieldChange);
        // Each of the four buttons gets two images, Frame and Label, with one blank sprite per
        // state. The button's object name comes from its field name, which Add used. This gives
        // sprite names such as that name followed by " Frame Hover".
        foreach (var button in new[] { player.PlayerCreateButton, player.PlayerDeleteButton, player.PlayerCreateWindowButton, player.PlayerCancelCreateWindowButton })
        {
            foreach (var part in new[] { "Frame", "Label" })
            {
                var image = Add<Image>(part, button.transform);
                string art = button.name + " " + part;
                button.DataButttonsState.Add(new DataButtonState { Image = image, Normal = Art(art + " Normal"), Hover = Art(art + " Hover"), Pressed = Art(art + " Pressed"), Disable = Art(art + " Disable") });
            }
        }

        var options = Add<Options>("Options");
        Hide(options.OptionsWindow, options.AuthorsWindow, options.DifficultyWindow);
        // There are two checkmarks, one for each of the two cell textures that Gameplay gives the
        // gameplay controller.
        options.CellTexturesCheckmarks.Add(Child("Texture 1 Checkmark", options.OptionsWindow.transform));
        options.CellTexturesCheckmarks.Add(Child("Texture 2 Checkmark", options.OptionsWindow.transform));
        options.MusicSlider.onValueChanged.AddListener(options.MusicValueChange);
        options.SoundSlider.onValueChanged.AddListener(options.SoundValueChange);
        options.FullScreenToggle.onValueChanged.AddListener(options.FullScreenValueChange);
        options.GameCursorToggle.onValueChanged.AddListener(options.GameCursorValueChange);
        options.CasualModeToggle.onValueChanged.AddListener(options.CasualModeValueChange);
        options.AdvancedModeToggle.onValueChanged.AddListener(options.AdvancedModeValueChange);

        var audio = Add<AudioController>("Audio");
        // One sound is made per AudioKey value, so PlaySound finds a source for every key. A base
        // volume of 1 makes Refresh set each source to exactly SoundVolume, for example 1 × 0.5 =
        // 0.5.
        foreach (AudioKey key in Enum.GetValues(typeof(AudioKey)))
        {
            audio.Sounds.Add(new AudioObject { Key = key, Source = Add<AudioSource>(key + " Sound", audio.transform), Volume = 1f });
        }

        // The loading screen starts inactive.
        var loading = Add<LoadingScreen>("Loading Screen", null, false);

        // The loader wakes last, so every service it starts is awake by then.
        Add<LoaderController>("Loader", null, true, splash, game, player, options, audio, loading);
    }

    private static void Title()
    {
        var title = Add<TitleController>("Title");
        // The exit and difficulty windows that Add created start hidden.
        Hide(title.ExitWindow, title.DifficultyWindow);
        title.CasualModeToggle.onValueChanged.AddListener(title.CasualModeValueChange);
        title.AdvancedModeToggle.onValueChanged.AddListener(title.AdvancedModeValueChange);

        var mover = Add<TitleObjectMover>("Title Layers");
        // All three layers move, each with the same sensitivity.
        mover.SensitivityBack = mover.SensitivityMid = mover.SensitivityFront = 0.05f;
        mover.EnableBackMove = mover.EnableMidMove = mover.EnableFrontMove = true;

        var wallpapers = Add<WallpaperController>("Wallpapers");
        Hide(wallpapers.WallpapersWindow);
        // This adds three blank backgrounds: "Background 1", "Background 2" and "Background 3".
        wallpapers.Backgrounds.AddRange(Art("Background", 3));

        var localization = Add<LocalizationController>("Localization");
        // The menu labels take their keys through three different components. Only this entry has
        // a text attached and asks for upper case.
        localization.LocalizationKeys.Add(new LocalizationModule
        {
            Key = "title_play_txt", ToUpper = true, LocalizableMeshText = Add<TextMeshProUGUI>("Play Text", localization.transform)
        });
        Add<LocalizationText>("Options Text").Key = "title_options_txt";
        Add<Temp.LocalizationModule>("Exit Text").Key = "title_exit_txt";

        var sizes = Add<TextSizeController>("Menu Text Sizes");
        // The three menu texts start at different sizes: 36, 28 and 32.
        foreach (var size in new[] { 36f, 28f, 32f })
        {
            var text = Add<TextMeshProUGUI>("Menu Text", sizes.transform);
            text.fontSize = size;
            sizes.Texts.Add(text);
        }

        // Index 0 of Events opens the exit window. The custom event named "Options" calls
        // EnableOptions. An animation reaches them through that index and that name.
        var events = Add<AnimationEvents>("Title Animation Events");
        events.Events.Add(new UnityEvent());
        events.Events[0].AddListener(() => title.EnableExitWindow(true));
        events.CustomEvents.Add(new CustomEvent { Name = "Options", MainEvent = new UnityEvent() });
        events.CustomEvents[0].MainEvent.AddListener(title.EnableOptions);
    }

    private static void Map()
    {
        var map = Add<MapController>("Map");
        // With 6 levels to a page, the 30 levels below fill exactly 5 pages, which matches
        // MaxPages. Each page step moves the content 1366 units to the left.
        map.CountLvlsInPage = 6;
        map.PageSwitcher.MaxPages = 5;
        map.PageSwitcher.Step = new Vector3(-1366, 0, 0);
        map.BackgroundImage.Backgrounds.AddRange(Art("Map Background", 3));
        for (int i = 1; i <= 30; i++)
        {
            // These are levels 1 to 30 of world 1. The state sprites are in the order Open,
            // Locked, Starred. Three stars go under the star holder that Add created. The image
            // object gets an Image because Add leaves GameObject fields bare.
            var level = Add<MapLevel>("Level " + i, map.LevelHolder.transform);
            level.WorldId = 1;
            level.Id = i;
            level.LevelStatesSprites.AddRange(new[] { Art("Level Open"), Art("Level Locked"), Art("Level Starred") });
            for (int star = 1; star <= 3; star++) level.StarsObjects.Add(Child("Star " + star, level.StarsMainObject.transform));
            level.LevelImageObject.AddComponent<Image>();
            map.Levels.Add(level);
        }
        // Other event 17, within the 20 that the settings count, is achieved at world 1, level 1.
        // Its event reports the same id back to the map.
        var mapEvent = new MapEvent { OtherEventId = 17, WorldToAchieved = 1, LevelToAchieved = 1, AchievedEvent = new UnityEvent() };
        mapEvent.AchievedEvent.AddListener(() => map.AchievedOtherEvent(17));
        map.MapEvents.Add(mapEvent);

        var worldBackground = Add<WorldBackgroundController>("World Background");
        // The private list is read by reflection and filled in place. Add only sets fields that
        // are null, so this list is the controller's own object.
        var worldBackgrounds = (List<WorldBackgroundController.Background>)Get(worldBackground, "_worldsBackgrounds");
        for (int world = 1; world <= 5; world++)
        {
            var background = new WorldBackgroundController.Background();
            // Worlds 1 to 4 get three backgrounds each; world 5 gets one.
            Set(background, "_currentWorldBackgrounds", Art("World " + world + " Background", world == 5 ? 1 : 3));
            worldBackgrounds.Add(background);
        }
        map.PageSwitcher.WorldBackground = worldBackground;

        var dialogs = Add<DialogsController>("Dialogs");
        // BackgroundImage is a component, so its object is the one hidden.
        Hide(dialogs.BackgroundImage.gameObject);
        // Characters '1' and '2' each get an inactive object for Normal and for Happy. These are
        // the two emotions the intro steps ask for.
        foreach (var id in new[] { '1', '2' })
        {
            var character = new CharackterEmoji { CharacterID = id, CharacterEmotions = new List<CharackterEmoji.CharacterEmotion>() };
            foreach (var emotion in new[] { EmojiType.Normal, EmojiType.Happy })
            {
                character.CharacterEmotions.Add(new CharackterEmoji.CharacterEmotion
                {
                    EmojiIndex = emotion, CharacterEmotions = Child("Character " + id + " " + emotion, dialogs.transform, false)
                });
            }
            dialogs.CharactersEmoji.Add(character);
        }
        // This page is the "intro" dialog, tied to level 1 being open and set to autoplay. Its two
        // steps show character 1 in Normal and then character 2 in Happy.
        dialogs.DialogPages.Add(new DialogPage
        {
            Key = "intro", Id = 1, LevelIdToAvailable = 1, LevelToAvailableState = LevelStates.Open, Autoplay = true,
            StartDialogEvent = new UnityEvent(), EndDialogEvent = new UnityEvent(),
            DialogSteps = new List<DialogStep>
            {
                new DialogStep(DialogAnimations.Character1Show, "dialog_1_step_1", 1, 5, true, false, EmojiType.Normal),
                new DialogStep(DialogAnimations.Character2Show, "dialog_1_step_2", 1, 5, true, false, EmojiType.Happy)
            }
        });

        // The prefab holder is inactive, so the comic under it is inactive in the hierarchy even
        // though it is active itself. Its main window is its own object.
        var prefabs = Child("Prefabs", null, false);
        var comic = Add<Comics>("Comic 1", prefabs.transform);
        comic.Index = 1;
        comic.MainWindow = comic.gameObject;
        comic.Frames.Add(Child("Frame 1", comic.transform, false));
        comic.Frames.Add(Child("Frame 2", comic.transform, false));
        var comics = Add<ComicsController>("Comics");
        // Comic 1 is set to auto-enable at world 1, level 1, which matches ComicsCount 1.
        comics.ComicsSettings.Add(new ComicsSettings { Id = 1, World = 1, Level = 1, AutoEnable = true, MainObject = comic.gameObject });

        PrecastObjects(Add<PrecastObjectArray>("Precast Objects"));
        Home(Add<HomeController>("Home"), map);

        var loader = Add<WorldLoader>("World 1 Loader");
        loader.Id = 1;
        // The loader's object gets an Animator added directly.
        loader.gameObject.AddComponent<Animator>();

        var scroll = Add<ScrollRectMover>("Scroll");
        // The scroll content is a new child, starting 300 units to the right.
        scroll.ScrollRect.content = (RectTransform)Child("Content", scroll.ScrollRect.transform).transform;
        scroll.ScrollRect.content.localPosition = new Vector3(300, 0, 0);

        var events = Add<AnimationEvents>("Map Animation Events");
        events.Events.Add(new UnityEvent());
        // These work like the title's events: index 0 shows the level holder, and "Back" returns
        // to the title.
        events.Events[0].AddListener(() => map.EnableLevelHolder(true));
        events.CustomEvents.Add(new CustomEvent { Name = "Back", MainEvent = new UnityEvent() });
        events.CustomEvents[0].MainEvent.AddListener(map.BackToTitle);
    }

    /// <summary>
    /// Two objects of eight parts each; part n of an object opens with level n of world 1.
    /// </summary>
    private static void PrecastObjects(PrecastObjectArray array)
    {
        var objects = new List<PrecastObject>();
        var windows = new List<PrecastObjects>();
        var buttons = new List<Button>();
        var buttonStates = new List<ButtonState>();
        // Part ids run o × 8 + j + 1, so object 1 has parts 1–8 and object 2 has parts 9–16. That
        // is the 16 of PrecastObjectsPartsCount. Part 3 (j = 2) of either object opens at level 3,
        // starts at (-300, -120) and finishes at (80, 0).
        for (int o = 0; o < 2; o++)
        {
            var precast = Add<PrecastObject>("Object " + (o + 1), array.transform);
            precast.Id = o + 1;
            Hide(precast.NextButtonAnimator.gameObject, precast.AssembleWindowObject);
            var window = new PrecastObjects { ListObjects = new GameObject[8] };
            for (int j = 0; j < 8; j++)
            {
                // Passing the precast object lets Add put the owner into the part's fields of that
                // type.
                var part = Add<PrecastObjectPart>("Part " + (j + 1), precast.transform, true, precast);
                part.Id = o * 8 + j + 1;
                part.WorldIdToAvailable = 1;
                part.LevelIdToAvailable = j + 1;
                part.StartPosition = new Vector3(-300, -60 * j, 0);
                part.FinishPosition = new Vector3(40 * j, 0, 0);
                part.SpriteRenderers.Add(Add<SpriteRenderer>("Sprite", part.transform));
                part.Masks.Add(Add<SpriteRenderer>("Mask", part.transform));
                precast.PrecastObjectParts.Add(part);
                // Each part has an inactive reveal object, named by its part id, in slot j of its
                // object's window.
                window.ListObjects[j] = Child("Part " + part.Id + " Reveal", array.transform, false);
            }
            objects.Add(precast);
            windows.Add(window);
            buttonStates.Add(Add<ButtonState>("Object " + (o + 1) + " Button", array.transform));
            // The Button sits beside its ButtonState, so buttons[o], buttonStates[o], objects[o]
            // and windows[o] all describe object o + 1.
            buttons.Add(buttonStates[o].gameObject.AddComponent<Button>());
        }
        // These four arrays are private, so they are set by name through reflection.
        Set(array, "precastArrayObjects", objects.ToArray());
        Set(array, "precastObjectsWindows", windows.ToArray());
        Set(array, "precastArrayButton", buttons.ToArray());
        Set(array, "precastArrayButtonState", buttonStates.ToArray());
    }

    private static void Home(HomeController home, MapController map)
    {
        // The shop windows and the level selector start hidden.
        Hide(home.NoCoinsWindow, home.WantToBuyWindow, home.LevelSelectObject);
        home.StepPosition = new Vector3(200, 0, 0);
        home.LevelPageSwitcher.MaxPages = 5;
        home.ShopPageSwithcer.Step = new Vector3(-200, 0, 0);
        // There are four decorations, indexed 0 to 3, each costing 3.
        for (int i = 0; i < 4; i++)
        {
            var decoration = Add<HomeObject>("Home Object " + (i + 1), home.ShopPage.transform);
            decoration.MyIndex = i;
            decoration.Price = 3;
            decoration.MainObject.AddComponent<Image>();
            Add<Image>("Image", decoration.ShopObject.transform);
            home.Objects.Add(decoration);
        }
        for (int world = 1; world <= 5; world++)
        {
            // Worlds 1 to 5 each get a tile with one lock object.
            var tile = Add<WorldWindowSelect>("World " + world, home.WorldSelectObject.transform);
            tile.WorldNumber = world;
            tile.LockObjects.Add(Child("Lock", tile.transform));
        }
        for (int i = 0; i < 6; i++)
        {
            // The six level tiles, one map page, are given map levels 1 to 6, so each tile's
            // MapLevel field refers to that level.
            var tile = Add<LevelWindowSelect>("Level Tile " + (i + 1), home.LevelSelectObject.transform, true, map.Levels[i]);
            tile.LevelImageObject.AddComponent<Image>();
            for (int star = 1; star <= 3; star++) tile.StarsObject.Add(Child("Star " + star, tile.transform));
        }
    }

    private static void Gameplay()
    {
        // The inactive prefab holder keeps the cell and number templates out of the live scene.
        var prefabs = Child("Prefabs", null, false);
        var cell = Add<Cell>("Cell", prefabs.transform);
        cell.CellImage = cell.gameObject.AddComponent<Image>();
        var number = Add<TextMeshProUGUI>("Number", prefabs.transform);

        var finish = Add<Finish>("Finish", null, false);
        for (int star = 1; star <= 3; star++) finish.Stars.Add(Child("Star " + star, finish.transform, false));

        Add<GameplayAnimationController>("Gameplay Animation");

        // Add puts the cell, number text and finish into the first of the gameplay controller's
        // fields whose type each one fits.
        var gameplay = Add<GameplayController>("Gameplay", null, true, cell, number, finish);
        // The two textures match the two texture checkmarks in Options.
        gameplay.CellTextures.AddRange(Art("Cell Texture", 2));

        var tutorial = Add<TutorialController>("Tutorial");
        // The page that Add created as the current page is destroyed and cleared. This leaves the
        // one page in Pages as the only tutorial page.
        UnityEngine.Object.Destroy(tutorial.CurrentPage.gameObject);
        tutorial.CurrentPage = null;
        var page = Add<TutorialPage>("Tutorial 1", tutorial.transform, false);
        page.PageLevel = 1;
        page.Id = 1;
        page.IsAuto = true;
        // The first step advances on a left mouse press. The second watches cell (0, 0) and
        // advances when it is done. Each step has a 5-second no-action time.
        var click = Add<TutorialStep>("Click Step", page.transform, false);
        click.MaxNoActionTime = 5f;
        click.LeftMouseButtonDown.AddListener(page.NextStep);
        var paint = Add<TutorialStep>("Paint Step", page.transform, false);
        paint.MaxNoActionTime = 5f;
        paint.CellsToMonitor.Add(new Vector2(0, 0));
        paint.CellsDoneEvent.AddListener(page.NextStep);
        page.PageSteps.AddRange(new[] { click, paint });
        tutorial.Pages.Add(page);

        var background = Add<LevelBackgroundController>("Level Background");
        var backgrounds = (List<LevelBackgroundController.BackgroundsDictionary>)Get(background, "_backgroundsDict");
        // The backgrounds end at levels 30, 60, 90, 120 and 150, so together they reach
        // LevelsCount.
        for (int part = 1; part <= 5; part++)
        {
            backgrounds.Add(new LevelBackgroundController.BackgroundsDictionary { Background = Art("Level Background " + part), LastLevel = part * 30 });
        }

        Add<WindowPause>("Pause", null, false);
        Add<GameplayAnimationText>("Gameplay Animation Text");

        var preview = Add<MelsaVo.LevelPreviewMaker>("Level Preview Maker", null, true, finish);
        // The preview maker gets the finish and a private size of 64 × 64.
        Set(preview, "size", new Vector2(64, 64));

        // The all-levels maker starts inactive with a private image size of 5 × 5.
        Set(Add<AllLevelsPreviewMaker>("All Levels Preview Maker", null, false), "_imageSize", new Vector2(5, 5));
    }

    /// <summary>
    /// A GameObject with one component, whose empty serialized references are given objects as the
    /// scene file would: the given objects where their type fits, else GameObjects and components
    /// as children (the game's own components for the top component's fields only), and sprites as
    /// blank art.
    /// </summary>
    public static T Add<T>(string name, Transform parent = null, bool active = true, params Component[] given) where T : Component
    {
        // Starting at depth 2, the component's own game components can get game components made
        // for them. One level further down, only non-game components such as Image are made. One
        // more level down, none are made.
        return (T)Add(typeof(T), name, parent, active, 2, given);
    }

    private static Component Add(Type type, string name, Transform parent, bool active, int depth, params Component[] given)
    {
        var gameObject = Child(name, parent, active);
        var component = gameObject.AddComponent(type);
        // The walk goes up the base types to MonoBehaviour, so inherited serialized fields are
        // filled too. Depth stays the same within the loop.
        for (Type t = type; depth >= 0 && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            // Fields declared by Unity or TMPro types are left as those types set them.
            if (t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace == "TMPro")) continue;
            foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Fields that already hold a value are skipped, and so are private fields without
                // SerializeField.
                if (field.GetValue(component) != null || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))) continue;
                // A leading underscore is dropped from the child's name, so "_worldsBackgrounds"
                // gives "worldsBackgrounds".
                string child = field.Name.TrimStart('_');
                Type fieldType = field.FieldType;
                // Given objects are used only at this level, because the nested call passes none.
                // A game component field takes depth > 1, other components depth > 0. At depth 2 a
                // game field gets a component built with depth 1, and inside that only non-game
                // components are made.
                if (given.Any(fieldType.IsInstanceOfType)) field.SetValue(component, given.First(fieldType.IsInstanceOfType));
                else if (fieldType == typeof(GameObject)) field.SetValue(component, Child(child, gameObject.transform));
                else if (typeof(Transform).IsAssignableFrom(fieldType)) field.SetValue(component, Child(child, gameObject.transform).transform);
                else if (fieldType == typeof(Sprite)) field.SetValue(component, Art(child));
                else if (typeof(Component).IsAssignableFrom(fieldType) && !fieldType.IsAbstract && depth > (fieldType.Namespace == null ? 1 : 0))
                    field.SetValue(component, Add(fieldType, child, gameObject.transform, true, depth - 1));
            }
        }
        return component;
    }

    public static GameObject Child(string name, Transform parent, bool active = true)
    {
        // The object is parented with its local values kept, and its active state is set
        // afterwards.
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent, false);
        gameObject.SetActive(active);
        return gameObject;
    }

    private static void Hide(params GameObject[] gameObjects)
    {
        foreach (var gameObject in gameObjects) gameObject.SetActive(false);
    }

    /// <summary>
    /// The sprite carries only a name.
    /// </summary>
    private static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// Numbering starts at 1, so Art("Map Background", 3) gives "Map Background 1" to "Map
    /// Background 3".
    /// </summary>
    private static List<Sprite> Art(string name, int count) => Enumerable.Range(1, count).Select(i => Art(name + " " + i)).ToList();

    /// <summary>
    /// The lookup searches the target's runtime type. Because a private field declared on a base
    /// class is not found this way, the names used here belong to the types themselves.
    /// </summary>
    private static FieldInfo Field(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    private static object Get(object target, string name) => Field(target, name).GetValue(target);

    private static void Set(object target, string name, object value) => Field(target, name).SetValue(target, value);
}
