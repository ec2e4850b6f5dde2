/*
 * Tests the home screen on the Map: buying room objects with coins, the hover preview of an
 * object, a purchase kept across a restart, and opening world and level selection with its tiles.
 * The states are set straight through PlayerController, and the screen is driven by host lines
 * such as HomeObject.Open.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class HomeTests : GameTest
{
    [Fact]
    public void BuyingTakesThePriceAndMovesTheObjectIntoTheRoom()
    {
        ToMap();
        var home = HomeController.Instance;
        Assert.Equal("0", home.CoinsText.text);
        Assert.Equal(new Vector3(200, 0, 0), home.Objects[1].ShopObject.transform.localPosition);

        // A new profile has 0 coins, so opening an object shows the no-coins window instead of the
        // buy window.
        Do("HomeObject.Open", "HomeController.OpenObject");
        Assert.True(home.NoCoinsWindow.activeSelf);
        Assert.False(home.WantToBuyWindow.activeSelf);

        // Objects may hold more entries than the saved states.
        home.Objects.Add(home.Objects[3]);
        // With 5 coins, buying the first object leaves 2, so its price is 3. The object then shows
        // in the room with a sound.
        PlayerController.Instance.AddCurrency(5);
        Do("HomeController.EnableNoCoinsWindow false", "HomeObject.Open", "HomeController.OpenObject");
        Assert.Equal("2", home.CoinsText.text);
        Assert.True(Player.PrecastObjectsStates[0].Achieved);
        Assert.True(home.Objects[0].MainObject.activeSelf);
        Assert.False(home.Objects[0].ShopObject.activeSelf);
        Assert.True(AudioController.Instance.Sounds.Single(s => s.Key == AudioKey.EnableObject).Source.isPlaying);
        // After 1 second, the next shop object has moved from (200, 0, 0) to the origin.
        EngineLoop.Run(1f);
        Assert.Equal(Vector3.zero, home.Objects[1].ShopObject.transform.localPosition);

        // Hovering shows the main object at half alpha after 0.8 seconds, and leaving hides it
        // again.
        Do("HomeObject[1].MouseEnter", "wait 0.8");
        Assert.True(home.Objects[1].MainObject.activeSelf);
        Assert.Equal(0.5f, home.Objects[1].MainImage.color.a);
        Do("HomeObject[1].MouseExit");
        Assert.False(home.Objects[1].MainObject.activeSelf);

        Boot();
        // The difficulty was already chosen in ToMap, so Play goes straight to the Map, where the
        // coins and the object are loaded from the save.
        Do("TitleController.Play");
        Assert.Equal("2", HomeController.Instance.CoinsText.text);
        Assert.True(HomeController.Instance.Objects[0].MainObject.activeSelf);
    }

    [Fact]
    public void AnOpenWorldOpensLevelSelectWithItsTiles()
    {
        ToMap();
        var home = HomeController.Instance;
        PlayerController.Instance.SetLevelState(1, 2, true, true, 2);
        // World 2 is still locked, so clicking it shows its lock and not the level select.
        Do("WorldWindowSelect[1].OnMouseUp");
        Assert.False(home.LevelSelectObject.activeSelf);
        Assert.True(Find<WorldWindowSelect>(1).LockObjects[0].activeSelf);

        Do("WorldWindowSelect.OnMouseUp");
        Assert.True(home.LevelSelectObject.activeSelf);
        Assert.False(home.WorldSelectObject.activeSelf);
        Assert.Equal("Meadow", home.WorldSelectedNameText.text);
        var tiles = Object.FindObjectsOfType<LevelWindowSelect>();
        // Tile 0 shows "1" with a question icon, tile 1 shows the two stars set for level 2, and
        // tile 2 shows a lock.
        Assert.Equal("1", tiles[0].LevelNumberText.text);
        Assert.True(tiles[0].QuestionIconObject.activeSelf);
        Assert.Equal(new[] { true, true, false }, tiles[1].StarsObject.Select(s => s.activeSelf));
        Assert.True(tiles[2].LockIconObject.activeSelf);

        Do("HomeController.BackToTitle");
        Assert.Equal(Scenes.Title, Scene);
    }
}
