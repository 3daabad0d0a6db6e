/*
 * Plays whole sessions through Game's typed commands, then checks labels, PlayerPrefs values and
 * the spinner's Rigidbody. Each test builds a new Game, which resets the engine's scene, but
 * PlayerPrefs is static and outlives a Game. That is why the constructor clears it before every
 * test, and why the restart test can build a second Game that still sees the first one's unlock.
 * Nothing here calls Save, so PlayerPrefs.txt is only read, never written.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts keep static instances and PlayerPrefs, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        // xUnit makes a new instance per test, so this clears the in-memory prefs before each
        // test. The first call also loads and discards whatever the file holds.
        PlayerPrefs.DeleteAll();
    }

    private static Game Play(params string[] commands)
    {
        var game = new Game();
        foreach (var command in commands)
            game.Run(command);
        return game;
    }

    private static string Label(Game game, string name) => game.objects[name].GetComponent<Text>().text;

    private static bool Shown(Game game, string name) => game.objects[name].activeInHierarchy;

    /// <summary>
    /// game.spinner.spinner can be replaced by a chosen design's clone, so the body is looked up
    /// each time.
    /// </summary>
    private static Rigidbody Body(Game game) => game.spinner.spinner.GetComponent<Rigidbody>();

    [Fact]
    public void NumbersShowWithKLAndM()
    {
        Assert.Equal("999", Test.SetNum(999));
        // These assertions fix the thresholds: under 1000 prints as is, and then 1234 prints as
        // 1.23K, 123456 as 1.23L and 1234567 as 1.23M, all with two decimals.
        Assert.Equal("1.23K", Test.SetNum(1234));
        Assert.Equal("1.23L", Test.SetNum(123456));
        Assert.Equal("1.23M", Test.SetNum(1234567));

        // Where the comma is the decimal separator and the dot groups digits.
        var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        culture.NumberFormat.NumberDecimalSeparator = ",";
        culture.NumberFormat.NumberGroupSeparator = ".";
        var saved = CultureInfo.CurrentCulture;
        // The finally block puts the culture back even when the assertion fails, so later tests
        // still format with the old culture. A decimal comma is expected, so SetNum follows the
        // current culture.
        CultureInfo.CurrentCulture = culture;
        try { Assert.Equal("1,23K", Test.SetNum(1234)); }
        finally { CultureInfo.CurrentCulture = saved; }
    }

    [Fact]
    public void SwipeSpinsTheSpinnerAndTurnsAreCounted()
    {
        var game = Play("swipe 400", "wait 2");
        var speed = Body(game).angularVelocity.magnitude;
        Assert.InRange(speed, 5f, 29f);
        // The label is the speed times 12, truncated. For example, 10 radians a second shows
        // "120".
        Assert.Equal(((int)(speed * 12)).ToString(), Label(game, "rpm_text"));
        // For example, a speed of 10 gives 0.1 + 10 / 20 × 6.9 = 3.55, compared to three decimals.
        Assert.Equal(0.1f + speed / 20 * 6.9f, game.spinner.droppler.pitch, 3);
        var turns = int.Parse(Label(game, "text"));
        Assert.InRange(turns, 5, 7);
        Assert.Equal(turns.ToString(), Label(game, "spin_count_text"));
        Assert.Equal(turns, game.objects["slider"].GetComponent<Slider>().value);
    }

    [Fact]
    public void SwipeDirectionSetsTheSpinAndAShortDragIsNoSwipe()
    {
        // A 30-pixel drag is inside the 50-pixel dead zone, so nothing spins. After that, a right
        // swipe gives a negative y spin and a left swipe a positive one.
        var game = Play("swipe 30", "wait 0.1");
        Assert.Equal(0, Body(game).angularVelocity.magnitude);
        game.Run("swipe 400");
        game.Run("wait 0.1");
        Assert.True(Body(game).angularVelocity.y < 0);
        game.Run("swipe -400");
        game.Run("wait 0.1");
        Assert.True(Body(game).angularVelocity.y > 0);
    }

    [Fact]
    public void SpinnerAtRestEndsTheSessionWithTheRewards()
    {
        // 40 seconds is 2000 frames, enough for drag and the rest threshold to bring the spin to a
        // stop.
        var game = Play("swipe 400", "wait 2", "swipe -400", "wait 40");
        Assert.True(Shown(game, "game_over_panel"));
        Assert.False(game.spinner.spinner.activeSelf);
        Assert.Equal("REWARDS : " + Label(game, "text"), Label(game, "Reward_count_text"));
    }

    [Fact]
    public void CollectAddsTheRewardAfterTheCoinsFly()
    {
        var game = Play("swipe 400", "wait 20");
        var turns = int.Parse(Label(game, "text"));
        game.Run("click collect");
        // At 1.5 seconds after collect no coins have been added yet. By 2 seconds the full reward
        // has been added.
        game.Run("wait 1.5");
        Assert.Equal(0, PlayerPrefs.GetInt(Tags.CoinCount));
        game.Run("wait 0.5");
        Assert.Equal(turns, PlayerPrefs.GetInt(Tags.CoinCount));
        Assert.Equal(turns.ToString(), Label(game, "coin_count_text"));
        Assert.Equal(turns, PlayerPrefs.GetInt(Tags.CurrentSpinsCount));
        Assert.False(Shown(game, "game_over_panel"));
        Assert.Equal("0", Label(game, "text"));
    }

    [Fact]
    public void SixthSwipeAddsNoTorque()
    {
        // Sixty pixels just clears the dead zone, so each of these five counts as a swipe. After
        // the limit, a sixth swipe's three frames only let drag lower the speed.
        var game = Play("swipe 60", "swipe 60", "swipe 60", "swipe 60", "swipe 60", "wait 1");
        Assert.Equal("Swipe limit Reached!", Label(game, "swipes_status_text"));
        Assert.True(Shown(game, "end_btn"));
        var speed = Body(game).angularVelocity.magnitude;
        game.Run("swipe 60");
        Assert.True(Body(game).angularVelocity.magnitude < speed);
    }

    [Fact]
    public void EndButtonStopsTheSpinEarly()
    {
        // The end button only appears once the five swipes are used, so it is clicked after them.
        var game = Play("swipe 400", "swipe 400", "swipe 400", "swipe 400", "swipe 400", "wait 0.1", "click end_btn", "wait 3");
        Assert.True(Shown(game, "game_over_panel"));
    }

    [Fact]
    public void LongSessionSavesTheBestAndRaisesTheTier()
    {
        // Five strong swipes give more than 25 turns. That raises the multiplier to X2, so the
        // reward doubles, and the next upgrade threshold becomes 50.
        var game = Play("swipe 400", "wait 2", "swipe 400", "wait 2", "swipe 400", "wait 2", "swipe 400", "wait 2", "swipe 400", "wait 40");
        var turns = int.Parse(Label(game, "text"));
        Assert.True(turns > 25);
        Assert.Equal(turns, PlayerPrefs.GetInt(Tags.BestScore));
        Assert.Equal("Best: " + turns, Label(game, "best_score_text"));
        Assert.Equal("X2", Label(game, "mode_text"));
        Assert.True(Shown(game, "upgrade_text"));
        Assert.Equal(50, PlayerPrefs.GetInt(Tags.NumOfTurnsForUpgrading));
        Assert.Equal("REWARDS : " + turns * 2, Label(game, "Reward_count_text"));
    }

    [Fact]
    public void HumPlaysOnlyWithMusicOn()
    {
        Assert.True(Play("swipe 400", "wait 0.1").spinner.droppler.isPlaying);
        // Set before the second Game is built, so its scripts read it when they start.
        PlayerPrefs.SetInt(Tags.Music, 0);
        Assert.False(Play("swipe 400", "wait 0.1").spinner.droppler.isPlaying);
    }

    [Fact]
    public void EachUpgradeChargesAndRaisesItsPriceAndRange()
    {
        // The three purchases together cost 130 coins, taking 1000 down to 870. Each label then
        // shows the next price and the new range.
        PlayerPrefs.SetInt(Tags.CoinCount, 1000);
        var game = Play("click spinner_speeder_status_btn");
        Assert.Equal("SPINNER SPEEDER(2)", Label(game, "spinner_speeder_text"));
        Assert.Equal("90", Label(game, "spinner_speeder_count_text"));
        Assert.Equal("2 - 4", Label(game, "spinner_speeder_status_text"));
        Assert.Equal(0.47f, PlayerPrefs.GetFloat(Tags.CurrentAngularDrag), 3);
        Assert.Equal(6, PlayerPrefs.GetInt(Tags.SwipMultiplier));
        game.Run("click greesed_wheels_status_btn");
        Assert.Equal("GREES THE WHEELS(2)", Label(game, "greese_the_wheel_text"));
        Assert.Equal("170", Label(game, "greese_wheel_count_text"));
        Assert.Equal("5 - 10", Label(game, "greese_wheel_status_text"));
        Assert.Equal(40f, PlayerPrefs.GetFloat(Tags.CurrentAngularVelocity));
        game.Run("click restless_earner_status_btn");
        Assert.Equal("RESTLESS EARNER(2)", Label(game, "restless_earner_text"));
        Assert.Equal("320", Label(game, "restLessearner_count_text"));
        Assert.Equal("2 - 4", Label(game, "restLessearner_status_text"));
        Assert.Equal(4, PlayerPrefs.GetInt(Tags.UpperBoundRestLessEarner));
        Assert.Equal(870, PlayerPrefs.GetInt(Tags.CoinCount));
        Assert.Equal("870", Label(game, "coin_count_text"));
    }

    [Fact]
    public void UpgradeStaysOffBelowThePrice()
    {
        PlayerPrefs.SetInt(Tags.CoinCount, 9);
        // The short wait lets a frame run the scripts that turn the button off. The click is then
        // dropped by Run, so no coins are spent.
        var game = Play("wait 0.1", "click spinner_speeder_status_btn");
        Assert.False(game.power_ups.spinner_speeder_status_btn.interactable);
        Assert.False(Shown(game, "spin_btn_arrow"));
        Assert.Equal(9, PlayerPrefs.GetInt(Tags.CoinCount));
    }

    [Fact]
    public void TimeAwayIsRewardedOnlyAfterAPause()
    {
        // A resume without a pause before it brings no reward panel.
        var game = Play("resume");
        Assert.False(Shown(game, "reward_panel"));
        game.Run("pause");
        // The stored time is three minutes back, as DateTime.ToBinary text. That time away pays 6
        // coins.
        PlayerPrefs.SetString("sysString", DateTime.Now.AddMinutes(-3).ToBinary().ToString());
        game.Run("resume");
        Assert.True(Shown(game, "reward_panel"));
        Assert.Equal("6", Label(game, "reward_coin_count_text"));
        game.Run("click reward");
        game.Run("wait 2");
        Assert.False(Shown(game, "reward_panel"));
        Assert.Equal(6, PlayerPrefs.GetInt(Tags.CoinCount));
        Assert.Equal("6", Label(game, "coin_count_text"));
    }

    [Fact]
    public void LevelUpUnlocksTheNextDesign()
    {
        // 101 spins is enough to show the level-up button on the first frame. Clearing the level
        // resets the count to 0 and raises the target to 200.
        PlayerPrefs.SetInt(Tags.CurrentSpinsCount, 101);
        var game = Play("wait 0.1");
        Assert.False(Shown(game, "total_spins_slider"));
        game.Run("click level_up_btn");
        Assert.Equal("Level 2", Label(game, "level_num_text"));
        Assert.True(game.objects["1"].GetComponent<Button>().interactable);
        Assert.Equal("fidget_1", game.objects["1"].GetComponent<Image>().sprite.name);
        Assert.Equal(0, PlayerPrefs.GetInt(Tags.CurrentSpinsCount));
        Assert.Equal(200, PlayerPrefs.GetInt(Tags.TotalSpinsForLevelClear));
        Assert.False(Shown(game, "level_up_btn"));
        Assert.True(Shown(game, "total_spins_slider"));
    }

    [Fact]
    public void UnlockedDesignIsKeptOnRestartAndCanBeChosen()
    {
        PlayerPrefs.SetInt(Tags.CurrentSpinsCount, 101);
        Play("wait 0.1", "click level_up_btn");
        // Design 2 is still locked, so this click is dropped and nothing is selected.
        var game = Play("click 2");
        Assert.False(Shown(game, "selected_text"));
        Assert.Equal("fidget_1", game.objects["1"].GetComponent<Image>().sprite.name);
        game.Run("click 1");
        Assert.True(Shown(game, "selected_text"));
        // Choosing design 1 swaps the spinner for a clone of that design's spinner object.
        Assert.Equal("fidget_obj_1(Clone)", game.spinner.spinner.name);
    }

    [Fact]
    public void DesignListScrollsFromTheSeventhDesignAndStaysScrolled()
    {
        // Starting from design 5, the first level-up leaves the list at x 0 and the second moves
        // it to −300. A fresh Game restores −300 from the prefs.
        PlayerPrefs.SetInt(Tags.CurrentSpriteNum, 5);
        PlayerPrefs.SetInt(Tags.CurrentSpinsCount, 101);
        var game = Play("wait 0.1", "click level_up_btn");
        Assert.Equal(0, game.spinner.content.GetComponent<RectTransform>().anchoredPosition3D.x);
        PlayerPrefs.SetInt(Tags.CurrentSpinsCount, 201);
        game.Run("wait 0.1");
        game.Run("click level_up_btn");
        Assert.Equal(-300, game.spinner.content.GetComponent<RectTransform>().anchoredPosition3D.x);
        game = Play();
        Assert.Equal(-300, game.spinner.content.GetComponent<RectTransform>().anchoredPosition3D.x);
    }

    [Fact]
    public void TriggerIsLogged()
    {
        var log = new StringWriter();
        Engine.log = log;
        Play("trigger");
        // The log is put back to Null so later tests' prints go nowhere.
        Engine.log = TextWriter.Null;
        Assert.Contains("coming innnn", log.ToString());
    }
}
