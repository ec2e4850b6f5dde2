/*
 * Tests the gameplay scene of world 1 level 1: turning the level file into a 3 by 3 board with
 * clues, painting cells with mistakes, the Finish window and its stars, Casual clue marking,
 * textures and backgrounds, pause, the tutorial, and the writing of preview pictures. Each test
 * reaches the Map through ToMap and loads the level with MapController.LoadMaxOpenLevel. Cells are
 * clicked with the host line Cell[i].OnMouseDown, where i is a row-major flat index: Cell[5] is
 * row 1, column 2, as the colour check on Cells[1][2] shows.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GameplayTests : GameTest
{
    [Fact]
    public void TheLevelFileBecomesABoardAndTheLastCellSavesTheStarsAndShowsFinish()
    {
        ToMap();
        Do("MapController.LoadMaxOpenLevel");
        var gameplay = GameplayController.Instance;
        Assert.Equal((3, 3), (gameplay.Cells.Count, gameplay.Cells[0].Count));
        Assert.Equal(new[] { "3", "1", "1" }, gameplay.LineNumbers.Select(n => n.text));
        Assert.Equal(new[] { "1", "1 2", "1" }, gameplay.ColumnNumbers.Select(n => n.text));
        // This cell counts as done before any click.
        Assert.True(gameplay.Cells[0][1].IsDone);

        // Colour 1 on Cell[0] is a mistake: the count goes up and the cell stays not done.
        Do("GameplayController.SelectColor 1", "Cell[0].OnMouseDown");
        Assert.Equal(1, gameplay.Mistakes);
        Assert.False(gameplay.Cells[0][0].IsDone);

        // Cells 4 and 5 finish colour 1, which shows the "Colour complete!" text and paints them
        // with palette colour 1.
        Do("Cell[4].OnMouseDown", "Cell[5].OnMouseDown");
        Assert.Equal("Colour complete!", GameplayAnimationController.Instance.AnimationText.text);
        Assert.Equal(gameplay.Palette[1], gameplay.Cells[1][2].CellImage.color);

        // Colour 0 on cells 0, 3 and 6 fills column 0. Finish stays hidden until the last of them,
        // cell 6.
        Do("GameplayController.SelectColor 0", "Cell[0].OnMouseDown", "Cell[3].OnMouseDown");
        Assert.False(gameplay.Finish.gameObject.activeSelf);
        Do("Cell[6].OnMouseDown");
        var finish = gameplay.Finish;
        Assert.True(finish.gameObject.activeSelf);
        Assert.Equal("GREAT", finish.LevelWindowNameText.text);
        // One mistake gives 2 stars, marks the level passed and opens level 2. Both the currency
        // and the current level then equal 2.
        Assert.Equal((2, true, true), (PlayerController.Instance.GetLevelState(1, 1).StarsCount, PlayerController.Instance.GetLevelState(1, 1).IsPassed,
                                        PlayerController.Instance.GetLevelState(1, 2).IsOpen));
        Assert.Equal((2, 2), (Player.CurrencyQuantity, Player.CurrentLevel));
        // The stars appear over time, and after 3 seconds two of the three are on.
        EngineLoop.Run(3f);
        Assert.Equal(new[] { true, true, false }, finish.Stars.Select(s => s.activeSelf));

        Do("Finish.NextLevel");
        // NextLevel reloads the gameplay scene, which gives a new controller for level 2.
        Assert.NotSame(gameplay, GameplayController.Instance);
        // The expected width is cut from the level 2 file's text: everything after "lineCount": up
        // to the next comma.
        Assert.Equal(File.ReadAllText(Path.Combine(Application.dataPath, "Resources/Levels/World 1/2.lvl")).Split("\"lineCount\":")[1].Split(',')[0],
                     GameplayController.Instance.Cells[0].Count.ToString());
    }

    [Fact]
    public void FinishGivesThreeStarsForNoMistakeTwoForOneAndOneForMore()
    {
        ToMap();
        Do("MapController.LoadMaxOpenLevel");
        var finish = GameplayController.Instance.Finish;
        // Tracing the mistakes gives 0 for PERFECT, 1 for GREAT, and both 2 and 5 for GOOD.
        Assert.Equal(new[] { "PERFECT", "GREAT", "GOOD", "GOOD" }, new[] { 0, 1, 2, 5 }.Select(mistakes =>
        {
            finish.Show(mistakes, 0, 1, 1);
            return finish.LevelWindowNameText.text;
        }));
    }

    [Fact]
    public void FinishGoesToTheMapAfterTheLastLevelOfAWorld()
    {
        ToMap();
        Do("MapController.LoadMaxOpenLevel");
        // Show is given 30, the number of levels in a world, as its last argument, so NextLevel
        // goes to the Map.
        GameplayController.Instance.Finish.Show(0, 3, 1, 30);
        Do("Finish.NextLevel");
        Assert.Equal(Scenes.Map, Scene);
    }

    [Fact]
    public void CasualMarksFinishedNumbersAndAdvancedDoesNot()
    {
        ToMap();
        // Only column 0 is painted here, with colour 0.
        Do("MapController.LoadMaxOpenLevel", "GameplayController.SelectColor 0", "Cell[0].OnMouseDown", "Cell[3].OnMouseDown", "Cell[6].OnMouseDown");
        var gameplay = GameplayController.Instance;
        Assert.Equal(new[] { Color.gray, Color.white, Color.white }, gameplay.LineNumbers.Select(n => n.color));
        Assert.Equal(new[] { Color.gray, Color.white, Color.gray }, gameplay.ColumnNumbers.Select(n => n.color));

        Options.Instance.AdvancedModeToggle.isOn = true;
        // Switching to Advanced whitens every clue at once, without reloading the level.
        Assert.All(gameplay.LineNumbers.Concat(gameplay.ColumnNumbers), n => Assert.Equal(Color.white, n.color));

        Do("Options.SelectTexure 1");
        // Texture index 1 uses the sprite named "Cell Texture 2" on every cell.
        Assert.All(gameplay.Cells.SelectMany(c => c), cell => Assert.Equal("Cell Texture 2", cell.CellImage.sprite.name));
    }

    [Fact]
    public void PauseBlocksTheBoardAndTheBackgroundAndAnimationTextFollow()
    {
        ToMap();
        Do("MapController.LoadMaxOpenLevel");
        var background = Find<LevelBackgroundController>().transform.Find("backgroundImage").GetComponent<Image>();
        Assert.Equal("Level Background 1", background.sprite.name);
        Player.CurrentWorld = 2;
        Player.CurrentLevel = 5;
        // SetBackground reads the world and level from the profile again, so world 2 switches to
        // the second background.
        Do("LevelBackgroundController.SetBackground");
        Assert.Equal("Level Background 2", background.sprite.name);

        // The Pause window sets AnyWindowActive and stops the music track. While it is open,
        // clicks on the board add no mistakes.
        Do("activate Pause");
        Assert.True(Game.AnyWindowActive);
        Assert.False(AudioController.Instance.Track.isPlaying);
        Do("GameplayController.SelectColor 1", "Cell[0].OnMouseDown");
        Assert.Equal(0, GameplayController.Instance.Mistakes);
        Do("WindowPause.Destroy");
        Assert.True(AudioController.Instance.Track.isPlaying);
        Assert.False(Game.AnyWindowActive);

        var text = Find<GameplayAnimationText>();
        Do("GameplayAnimationText.Initialize Nice");
        Assert.Equal(("Nice", "Gameplay Text Enable"), (text.AnimationText.text, State(text.GameplayAnimator, "Gameplay Text Enable")));
        Do("wait 2.1");
        // After 2.1 seconds the text object has been destroyed, and Unity's overloaded equality
        // reports a destroyed object as null.
        Assert.True(text == null);
    }
}

public class TutorialTests : GameTest
{
    [Fact]
    public void TheAutoTutorialOfLevelOneStartsOnceAndItsStepsFollowClicksAndCells()
    {
        ToMap();
        Do("MapController.LoadMaxOpenLevel");
        var tutorial = TutorialController.Instance;
        var page = tutorial.CurrentPage;
        // The level 1 tutorial starts by itself and is marked achieved as soon as it starts.
        Assert.True(page.gameObject.activeSelf && PlayerController.Instance.GetTutorialStates(1).Achieved);
        Assert.True(page.PageSteps[0].gameObject.activeSelf);

        Do("click");
        Assert.Equal((false, true), (page.PageSteps[0].gameObject.activeSelf, page.PageSteps[1].gameObject.activeSelf));

        // After a reset the paint step comes back and still watches its cell.
        Do("TutorialController.Reset", "click");
        Assert.True(page.PageSteps[1].gameObject.activeSelf);
        Do("GameplayController.SelectColor 0", "Cell[0].OnMouseDown");
        Assert.False(page.gameObject.activeSelf);
        Assert.False(tutorial.TutorialIsActive());

        // A page played again after its end starts at its first step.
        Do("TutorialController.PlayTutorial 1");
        Assert.True(page.PageSteps[0].gameObject.activeSelf);
        Do("TutorialController.Skip");
        Assert.False(page.gameObject.activeSelf);

        // Achieved and not repeatable, it does not start again.
        ScenesController.LoadScene(Scenes.Gameplay);
        GameHost.Settle();
        Assert.NotSame(tutorial, TutorialController.Instance);
        Assert.Null(TutorialController.Instance.CurrentPage);
    }
}

public class PreviewTests : GameTest
{
    [Fact]
    public void SpaceSavesAPreviewOfTheFinishedLevel()
    {
        // The preview is written into the assets, so the test works on a copy. Resources.Load then
        // reads back the written 64 by 64 picture.
        ToMap(CopyAssets());
        PlayLevelOne(0);
        Do("key Space");
        var preview = Resources.Load<Texture2D>("Level Preview/World 1/Level 1");
        Assert.Equal((64, 64), (preview.width, preview.height));
    }

    [Fact]
    public void AllLevelsPreviewMakerWritesOnePictureALevel()
    {
        string assets = CopyAssets();
        // The maker runs with Folder as the working directory. Dispose resets this.
        Directory.SetCurrentDirectory(Folder);
        ToMap(assets);
        Do("MapController.LoadMaxOpenLevel");
        Do("activate All Levels Preview Maker");

        // 150 pictures match 5 worlds of 30 levels, one each.
        Assert.Equal(150, Directory.GetFiles(Path.Combine(assets, "Resources/Level Preview2"), "*.png", SearchOption.AllDirectories).Length);
        var pixels = Resources.Load<Texture2D>("Level Preview2/World 1/Level1").GetPixels32();
        Assert.Equal(new[] { 255, 0, 0 }, new int[] { pixels[0].r, pixels[0].g, pixels[0].b });
        // The first pixel is pure red and pixel 6 is (0, 128, 0).
        Assert.Equal(new[] { 0, 128, 0 }, new int[] { pixels[5 + 1].r, pixels[5 + 1].g, pixels[5 + 1].b });
    }
}
