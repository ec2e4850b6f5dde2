/*
 * Drives game services through the GameTest helpers. Do receives type-qualified method names, some
 * with an argument, and Find looks up a component. The tests cover wallpaper browsing and
 * unlocking with the desktop wallpaper written through the registry, audio volumes and track
 * pausing, backgrounds chosen by index and by page, and widgets that react to pointer events.
 * Singletons are read only after ToTitle or ToMap has loaded a scene.
 */
extern alias game;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Registry = game::Microsoft.Win32.Registry;

public class WallpaperTests : GameTest
{
    [Fact]
    public void BackgroundsBrowseUnlockByCompletedLevelsAndSetTheDesktopWallpaper()
    {
        ToTitle();
        var wallpapers = Find<WallpaperController>();
        // The window opens on the first background, so only Previous is disabled.
        Do("WallpaperController.EnableWallpaperWindow true");
        Assert.True(wallpapers.PreviousButton.OnDisabled);
        Assert.False(wallpapers.NextButton.OnDisabled);

        // With no completed levels, the second background shows the lock overlay and hides the set
        // button.
        Do("WallpaperController.NextBack");
        Assert.True(wallpapers.LockBackgroundObject.activeSelf);
        Assert.False(wallpapers.SetWallpaperButton.activeSelf);
        // Completing all thirty levels of world 1 with one star unlocks it. The window is moved
        // next and back so the lock state is redrawn.
        for (int level = 1; level <= 30; level++) PlayerController.Instance.SetLevelState(1, level, true, true, 1);
        Do("WallpaperController.NextBack", "WallpaperController.PreviosBack");
        Assert.False(wallpapers.LockBackgroundObject.activeSelf);
        // The third background is the last, so Next becomes disabled.
        Do("WallpaperController.NextBack");
        Assert.True(wallpapers.NextButton.OnDisabled);

        // The registry key is opened read-only to check the values written. The wallpaper file is
        // the third background under Resources.
        Do("WallpaperController.SetWallpaper");
        var desktop = Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop", false);
        Assert.Equal(("2", "0"), (desktop.GetValue("WallpaperStyle"), desktop.GetValue("TileWallpaper")));
        Assert.Equal(Application.dataPath + "/Resources/Backgrounds/Background 3.jpg", DesktopWallpaper());
    }
}

public class AudioTests : GameTest
{
    [Fact]
    public void SoundsPlayByKeyAtTheOptionsVolumesAndTheTrackPauses()
    {
        ToTitle();
        var audio = AudioController.Instance;
        // Of the sounds at indexes 2 to 4, Star2 starts only the one at index 3.
        AudioController.PlaySound(AudioKey.Star2);
        Assert.Equal((false, true, false), (audio.Sounds[2].Source.isPlaying, audio.Sounds[3].Source.isPlaying, audio.Sounds[4].Source.isPlaying));

        Options.Instance.SoundVolume = 0.2f;
        Options.Instance.MusicVolume = 0.4f;
        // Refresh applies the Options volumes: every sound gets SoundVolume and the track gets
        // MusicVolume, compared to three decimal places.
        AudioController.Refresh();
        Assert.All(audio.Sounds, s => Assert.Equal(0.2f, s.Source.volume, 3));
        Assert.Equal(0.4f, audio.Track.volume, 3);

        AudioController.PauseTrack();
        Assert.False(audio.Track.isPlaying);
        AudioController.ResumeTrack();
        Assert.True(audio.Track.isPlaying);
    }
}

public class BackgroundTests : GameTest
{
    [Fact]
    public void BackgroundsAreSetByIndexAndWorldBackgroundsByPageAndRotation()
    {
        ToMap();
        var background = MapController.Instance.BackgroundImage;
        string error = null;
        // The handler keeps the last Error message and ignores other log types.
        Application.logMessageReceived += (message, stack, type) => error = type == LogType.Error ? message : error;
        // Index 2 selects the sprite whose name ends in 3.
        Do("BackgroundController.SetBackground 2");
        Assert.Equal("Map Background 3", background.BackgroundImage.sprite.name);
        // Index 3 is out of range: it logs an error and leaves the previous sprite in place.
        Do("BackgroundController.SetBackground 3");
        Assert.Equal("Index out of bounds", error);
        Assert.Equal("Map Background 3", background.BackgroundImage.sprite.name);

        var world = Find<WorldBackgroundController>();
        var image = world.transform.Find("targetImage").GetComponent<Image>();
        Do("MapController.SetWorldId 1", "PagesSwitcher.LastPage");
        Assert.Equal("World 1 Background 2", image.sprite.name);
        // Select is lazy, so each SetBackground(1) call runs while string.Concat enumerates. The
        // last character of each sprite name is collected, showing the sequence 1, 2, 3 and back
        // to 1.
        var rotation = Enumerable.Range(0, 4).Select(i => { world.SetBackground(1); return image.sprite.name.Last(); });
        Assert.Equal("1231", string.Concat(rotation));

        Boot();
        // GetInt also returns 0 for a missing key, so HasKey confirms a 0 was actually stored.
        Assert.Equal(0, PlayerPrefs.GetInt("World1"));
        Assert.True(PlayerPrefs.HasKey("World1"));
    }
}

public class WidgetTests : GameTest
{
    [Fact]
    public void WidgetsFollowThePointerScaleScrollSizeAndRaiseEvents()
    {
        ToMap();
        var button = Find<ButtonState>();
        // Named sprites replace the button's sprites so the assertions can read which one is
        // shown.
        button.Normal = new Sprite { name = "normal" };
        button.Hover = new Sprite { name = "hover" };
        button.Pressed = new Sprite { name = "pressed" };
        string Sprite() => button.ButtonImage.sprite?.name;
        Do("ButtonState.OnPointerEnter");
        Assert.Equal("hover", Sprite());
        Do("ButtonState.OnPointerDown");
        Assert.Equal("pressed", Sprite());
        Assert.True(AudioController.Instance.Sounds.Single(s => s.Key == AudioKey.Click).Source.isPlaying);
        // While the button is held, leaving and re-entering keep the pressed sprite.
        Do("ButtonState.OnPointerExit", "ButtonState.OnPointerEnter");
        Assert.Equal("pressed", Sprite());
        // Releasing inside the button goes back to hover.
        Do("ButtonState.OnPointerUp");
        Assert.Equal("hover", Sprite());
        // Disabling shows the "disable" sprite and blocks interaction. A pointer exit does not
        // change it.
        Do("ButtonState.Disabled", "ButtonState.OnPointerExit");
        Assert.Equal(("disable", false), (Sprite(), button.CurrentButton.interactable));
        Do("ButtonState.Enabled");
        Assert.Equal(("normal", true), (Sprite(), button.CurrentButton.interactable));

        var multiple = Find<MultipleButtonState>();
        Do("MultipleButtonState.OnPointerDown");
        // Pressing sets the second entry's sprite to the object's name plus " Label Pressed".
        Assert.Equal(multiple.name + " Label Pressed", multiple.DataButttonsState[1].Image.sprite.name);

        var tile = Find<WorldWindowSelect>();
        tile.OnMouseEnter();
        Assert.Equal(new Vector3(1.1f, 1.1f, 1.1f), tile.transform.localScale);
        tile.OnMouseExit();
        Assert.Equal(Vector3.one, tile.transform.localScale);

        var scroll = Find<ScrollRectMover>();
        // ScrollTo jumps at once, and the target of 1000 is clamped to 300.
        scroll.ScrollTo(new Vector3(0, 1000, 0));
        Assert.Equal(new Vector3(0, 300, 0), scroll.ScrollRect.content.localPosition);
        // MoveTo animates, so half a second of frames passes before the position, clamped to -300,
        // is checked.
        scroll.MoveTo(new Vector3(-1000, 0, 0));
        EngineLoop.Run(0.5f);
        Assert.Equal(new Vector3(-300, 0, 0), scroll.ScrollRect.content.localPosition);

        Do("AnimationEvents.EnableEvent 0");
        Assert.True(MapController.Instance.LevelHolder.activeSelf);
        // The Back event returns to the Title scene.
        Do("AnimationEvents.EnableCustomWithName Back");
        Assert.Equal(Scenes.Title, Scene);
        // After one frame on the title, every listed text has a size of 28 and a maximum size of
        // 28.
        EngineLoop.Run(0.1f);
        Assert.All(Find<TextSizeController>().Texts, text => Assert.Equal((28f, 28f), (text.fontSize, text.fontSizeMax)));
    }
}
