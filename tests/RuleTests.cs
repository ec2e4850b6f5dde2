/*
 * Checks game rules on data objects and singletons: world and level rollover and clamping, star
 * counts that only rise, half-open ranges, the highest open and complete level queries, page
 * bounds, the TextMeshPro input validators and an encrypt and decrypt round trip. Tests that read
 * singletons first call ToTitle or ToMap so that a scene is loaded.
 */
using System.Collections.Generic;
using TMPro;
using Utilities;
using Xunit;

public class RuleTests : GameTest
{
    [Fact]
    public void ALevelPastTheLastOfAWorldRollsOverOnceAndTheWorldIsClamped()
    {
        ToTitle();
        var player = new PlayerData { CurrentWorld = 2 };
        // Level 31 is past the end of world 2, so it moves on to world 3, level 1.
        player.CurrentLevel = 31;
        Assert.Equal((3, 1), (player.CurrentWorld, player.CurrentLevel));
        player.CurrentWorld = 5;
        // In the last world the level still resets to 1, but the world stays at 5.
        player.CurrentLevel = 45;
        Assert.Equal((5, 1), (player.CurrentWorld, player.CurrentLevel));
        player.CurrentWorld = 7;
        Assert.Equal(5, player.CurrentWorld);
        player.CurrentWorld = 0;
        Assert.Equal(1, player.CurrentWorld);
    }

    [Fact]
    public void StarsOnlyRiseAndRangesAreHalfOpen()
    {
        var world = new WorldData(1, true, new List<LevelData> { new LevelData(1, true, false, 2) });
        // One star is fewer than the stored two, so the count stays at 2. Three stars then replace
        // it.
        world.SetLevelData(1, true, true, 1);
        Assert.Equal(2, world.GetLevelData(1).StarsCount);
        world.SetLevelData(1, true, true, 3);
        Assert.Equal(3, world.GetLevelData(1).StarsCount);

        // The minimum counts as in range and the maximum does not, so 0 is inside 0 to 5 and 5 is
        // outside.
        Assert.True(MathUtilities.InRange(0, 0, 5));
        Assert.False(MathUtilities.InRange(5, 0, 5));
    }

    [Fact]
    public void TheMaximumOpenAndCompleteLevelsFollowTheSavedProgress()
    {
        ToTitle();
        var players = PlayerController.Instance;
        // With fresh progress the highest complete level still has Id 1.
        Assert.Equal(1, players.GetMaxCompleteLevel().Id);
        players.SetLevelState(1, 1, true, true, 3);
        players.SetLevelState(1, 2, true, true, 1);
        // Level 3 is skipped. Completing level 4 still makes it the highest open level of world 1.
        players.SetLevelState(1, 4, true, true, 2);
        Assert.Equal((1, 4, 4), (players.GetMaxOpenWorld().Id, players.GetMaxOpenLevel().Id, players.GetMaxOpenLevel(1).Id));
        // World 2 has no open level, and a world number past the last also gives null.
        Assert.Null(players.GetMaxOpenLevel(2));
        Assert.Null(players.GetMaxOpenLevel(9));
        // The highest complete level is 2, not 4, because of the gap at level 3.
        // GetMaxCompleteLevelInWorld takes the list index 0 for world 1. The int form returns 3.
        Assert.Equal((2, 2, 2, 3), (players.GetMaxCompleteLevel().Id, players.GetMaxCompleteLevelInWorld(0).Id,
                                    players.GetMaxCompleteLevel(players.GetMaxOpenWorld()).Id, players.GetMaxCompleteLevelInt()));
        // The world at index 1 has nothing complete.
        Assert.Null(players.GetMaxCompleteLevel(players.CurrentPlayerData.WorldsData[1]));
    }

    [Fact]
    public void PagesStayWithinTheirBounds()
    {
        ToMap();
        var pages = MapController.Instance.PageSwitcher;
        // On the first page, PreviousPage stays at 0. After LastPage, NextPage stays at index 4.
        pages.PreviousPage();
        Assert.Equal(0, pages.CurrentPage);
        pages.LastPage();
        pages.NextPage();
        Assert.Equal(4, pages.CurrentPage);
        // The content slides over time, so it is checked after three seconds of frames, at four
        // steps of 1366 to the left.
        UnityEngine.EngineLoop.Run(3f);
        Assert.Equal(new UnityEngine.Vector3(-4 * 1366, 0, 0), pages.Content.localPosition);
        pages.ResetPage();
        Assert.Equal(0, pages.CurrentPage);
    }

    [Fact]
    public void ValidatorsTakeDigitsAndFormatAPhoneNumberAsTyped()
    {
        string text = "";
        int position = 0;
        var digits = UnityEngine.ScriptableObject.CreateInstance<TMP_DigitValidator>();
        foreach (var key in "4x27")
        {
            // An accepted digit is returned and appended. 'x' returns (char)0 and leaves the text
            // and caret as they were.
            Assert.Equal(char.IsDigit(key) ? key : (char)0, digits.Validate(ref text, ref position, key));
        }
        Assert.Equal(("427", 3), (text, position));

        var phone = UnityEngine.ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>();
        text = "";
        position = 0;
        // The validator inserts the brackets, space and dash as the digits arrive. The eleventh
        // digit is still echoed back, but only ten digits end up in the text.
        foreach (var digit in "55512345678")
        {
            Assert.Equal(digit, phone.Validate(ref text, ref position, digit));
        }
        Assert.Equal(("(555) 123-4567", 14), (text, position));
        // A typed dash is not a digit, so it is rejected with (char)0.
        Assert.Equal((char)0, phone.Validate(ref text, ref position, '-'));
    }

    [Fact]
    public void DecryptingAnEncryptedTextGivesItBack()
    {
        // The sample mixes Latin, Cyrillic, punctuation and digits, so the round trip covers more
        // than ASCII.
        Assert.Equal("Hello, мир! 42", Decrypter.Decrypt(Encrypter.Encrypt("Hello, мир! 42")));
    }
}
