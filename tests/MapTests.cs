/*
 * Tests the Map scene: the level buttons of a world, opening worlds and map events, the autoplay
 * intro dialog with its timed steps, comics, and precast objects that are assembled by dragging
 * parts. Most tests set profile states straight through PlayerController and then reload the scene
 * or send host lines. Results are read from the controllers, the profile and the Animator states.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MapTests : GameTest
{
    [Fact]
    public void LevelButtonsShowTheirStatesAndAClickLoadsTheLevel()
    {
        ToMap();
        var map = MapController.Instance;
        Assert.False(map.LevelHolder.activeSelf);
        Assert.Equal("Open", State(Find<WorldLoader>().GetComponent<Animator>(), "Open"));

        // Level 1 is passed with 2 stars and level 8 is open. Level 2 is not opened by this call,
        // so the buttons at index 0, 1 and 7 show starred, locked and open.
        PlayerController.Instance.SetLevelState(1, 1, true, true, 2);
        PlayerController.Instance.SetLevelState(1, 8, true, false);
        Do("MapController.SetWorldId 1", "MapController.EnableLevelHolder true");
        Assert.Equal("Meadow", map.WorldNameText.text);
        Assert.Equal(new[] { "Level Starred", "Level Locked", "Level Open" }, new[] { 0, 1, 7 }.Select(i => map.Levels[i].MainImage.sprite.name));
        Assert.Equal(new[] { true, true, false }, map.Levels[0].StarsObjects.Select(s => s.activeSelf));
        Assert.Equal("world_1_level_1", map.Levels[0].LevelNameText.text);
        Assert.Equal(1, map.PageSwitcher.CurrentPage);

        Do("MapController.EnableLevelHolder false");
        // Closing the level holder sets the chosen world back to 0.
        Assert.Equal(0, Game.LastChoosedWorld);
        Do("MapController.AchievedOtherEvent 3", "MapController.OpenWorld 2");
        Assert.True(PlayerController.Instance.GetOtherEvent(3).Achieved && Player.WorldsData[1].IsOpen);

        // Continue goes to the furthest open level.
        PlayerController.Instance.SetLevelState(2, 1, true, false);
        Do("MapController.LoadMaxOpenLevel");
        Assert.Equal(Scenes.Gameplay, Scene);
        // World 2 level 1 is the only open level of world 2, so Continue loads it.
        Assert.Equal((2, 1), (Player.CurrentWorld, Player.CurrentLevel));
    }

    [Fact]
    public void AMapEventFiresOnceItsLevelHasStars()
    {
        ToMap();
        Assert.False(PlayerController.Instance.GetOtherEvent(17).Achieved);

        PlayerController.Instance.SetLevelState(1, 1, true, true, 1);
        Do("MapController.ReloadScene");
        // Event 17 fires on the reload once level 1 has at least one star.
        Assert.True(PlayerController.Instance.GetOtherEvent(17).Achieved);
    }

    [Fact]
    public void TheFirstAutoplayDialogRunsItsStepsAndIsSavedAsShown()
    {
        ToMap();
        var dialogs = DialogsController.Instance;
        // These counters check how many times each event is raised.
        int ended = 0, closed = 0;
        dialogs.DialogPages[0].EndDialogEvent.AddListener(() => ended++);
        dialogs.ClosingDialogEvent.AddListener(() => closed++);
        // The intro dialog starts by itself when the Map is entered and is saved as shown at once.
        Assert.Equal("intro", dialogs.CurrentPage.Key);
        Assert.True(Player.DialogsShowedStates[0].Achieved);

        Do("DialogsController.EnablePage intro");
        Assert.Equal("Hello! I am glad you came.", dialogs.DialogText.text);
        Assert.Equal("Character1Show", State(dialogs.Animator, "Character1Show"));
        Assert.True(dialogs.CharactersEmoji[0].CharacterEmotions[0].CharacterEmotions.activeSelf);
        Assert.True(dialogs.SkipButtonObject.activeSelf && dialogs.BackgroundImage.gameObject.activeSelf);

        // The click stays locked for the step's lock time.
        Do("click");
        // The first click falls inside the step's lock time and is ignored. After 1 second of
        // waiting, a click moves on.
        Assert.Equal(0, dialogs.CurrentPage.CurrentStep);
        Do("wait 1", "click");
        Assert.Equal("Paint the pictures to rebuild the house.", dialogs.DialogText.text);
        Assert.True(dialogs.CharactersEmoji[1].CharacterEmotions[1].CharacterEmotions.activeSelf);

        Do("DialogsController.PreviousStep");
        Assert.Equal("Hello! I am glad you came.", dialogs.DialogText.text);
        // Left alone for 5.1 seconds, the dialog moves on from step 0 to step 1 by itself.
        EngineLoop.Run(5.1f);
        Assert.Equal(1, dialogs.CurrentPage.CurrentStep);

        Do("DialogsController.NextStep");
        // NextStep past the last step closes the page and raises both events once.
        Assert.Null(dialogs.CurrentPage);
        Assert.False(dialogs.BackgroundImage.gameObject.activeSelf);
        Assert.Equal((1, 1), (ended, closed));

        Do("DialogsController.EnablePage intro", "DialogsController.SkipDialog");
        // Skip raises both events again and sets the Animator back to Dialogs Idle.
        Assert.Equal((2, 2, "Dialogs Idle"), (ended, closed, State(dialogs.Animator, "Dialogs Idle")));
    }

    [Fact]
    public void TheComicShowsItsFramesIsSavedAndCloses()
    {
        ToTitle();
        // The Map is entered by hand rather than with ToMap, so the comic stays open.
        Do("TitleController.Play", "TitleController.EnableDifficultyWindow false", "TitleController.Play");
        var comic = Object.FindObjectsOfType<Comics>().Single();
        // The comic is placed under the ComicsController's Parent.
        Assert.Same(Find<ComicsController>().Parent.transform, comic.transform.parent);
        Assert.True(comic.Frames[0].activeSelf && Game.AnyWindowActive);
        Assert.Equal("Once upon a time the house was falling apart.", comic.ComicsText.text);
        Assert.True(PlayerController.Instance.GetComicsState(1).Achieved);

        Do("Comics.NextFrame");
        Assert.Equal((false, true), (comic.Frames[0].activeSelf, comic.Frames[1].activeSelf));
        Assert.Equal("Let us paint it back to life!", comic.ComicsText.text);

        var map = MapController.Instance;
        // NextFrame on the last frame destroys comic 1 and keeps the same Map, with no reload.
        Do("Comics.NextFrame");
        Assert.True(comic == null);
        Assert.Same(map, MapController.Instance);
        Assert.False(Game.AnyWindowActive);

        Do("ComicsController.EnableComicsWithId 1");
        // Comic 1 is achieved, so enabling it again creates no comic.
        Assert.Empty(Object.FindObjectsOfType<Comics>());
    }

    [Fact]
    public void ClosingAComicOtherThanOneOrSixReloadsTheScene()
    {
        ToMap();
        // FindObjectsOfType with true includes inactive objects. Index 2 with an unachieved state
        // lets the comic show again, and closing it reloads the scene.
        Object.FindObjectsOfType<Comics>(true).Single().Index = 2;
        PlayerController.Instance.GetComicsState(1).Achieved = false;
        var map = MapController.Instance;

        Do("ComicsController.EnableComicsWithId 1", "Comics.NextFrame", "Comics.NextFrame");
        Assert.NotSame(map, MapController.Instance);
    }
}

public class PrecastObjectTests : GameTest
{
    [Fact]
    public void APartDroppedNearItsFinishSnapsAndTheLastAssemblesTheObject()
    {
        ToMap();
        for (int level = 1; level <= 8; level++) PlayerController.Instance.SetLevelState(1, level, true, true, 3);
        for (int id = 2; id <= 8; id++) PlayerController.Instance.SetPrecastObjectPartState(id, true);
        // Progress in world 2 at its level 1 keeps world 1's parts up to level 8 available.
        PlayerController.Instance.SetWorldState(2, true);
        PlayerController.Instance.SetLevelState(2, 1, true, true, 3);
        Do("MapController.ReloadScene");
        var array = Find<PrecastObjectArray>();
        var reveal = Object.FindObjectsOfType<GameObject>().Where(g => g.name.EndsWith("Reveal")).Select(g => g.name);
        // Only the reveal windows of parts 1 and 9 are shown.
        Assert.Equal(new[] { "Part 1 Reveal", "Part 9 Reveal" }, reveal);

        var precast = Find<PrecastObject>();
        var part = precast.PrecastObjectParts[0];
        Assert.True(precast.PrecastObjectParts[7].gameObject.activeSelf);
        // Parts 2 to 8 are already set, so 7 of 8 are fixed and part 1 is still missing.
        Assert.Equal("7/8", precast.PrecastObjectPartsFixedCountText.text);
        // Dropped 30 units from its finish, the part goes back to its start. At 20 units it snaps
        // into place, so the snap distance lies between the two.
        Drag(part, part.FinishPosition + new Vector3(30, 0, 0));
        Assert.Equal(part.StartPosition, part.transform.localPosition);

        Drag(part, part.FinishPosition + new Vector3(20, 0, 0));
        Assert.Equal(part.FinishPosition, part.transform.localPosition);
        Assert.True(PlayerController.Instance.GetPrecastObjectPartState(1).Achieved);
        Assert.True(PlayerController.Instance.GetPrecastObjectState(1).Achieved);
        // The last part marks the whole object achieved and unlocks the Next button.
        Assert.Equal("8/8", precast.PrecastObjectPartsFixedCountText.text);
        Assert.Equal("Unlock", State(precast.NextButtonAnimator, "Unlock"));

        // A reveal window shows once.
        Do("MapController.ReloadScene");
        Assert.DoesNotContain(Object.FindObjectsOfType<GameObject>(), g => g.name == "Part 1 Reveal");
    }

    /// <summary>
    /// The pointer moves to the part, presses it, moves to the target and releases it, with a
    /// Settle after each line.
    /// </summary>
    private static void Drag(PrecastObjectPart part, Vector3 to)
    {
        Do($"mouse {part.transform.position.x} {part.transform.position.y}", "PrecastObjectPart.OnMouseDown", $"mouse {to.x} {to.y}", "PrecastObjectPart.OnMouseUp");
    }
}
