// One test a job of the jobs list, then the rules they rest on, all through the example's scene.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is global.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so the constructor rebuilds the scene before every
/// test. PlayerPrefs, Time and AudioListener are static and carry over between tests, which is why
/// the tests that depend on the level set it through Level.
/// </summary>
public class JobTests
{
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        // Redirected before Build, so anything printed during Start also lands in this test's
        // writer.
        Console.SetOut(output);
        Scene.Build();
    }

    /// <summary>
    /// Every command must return a state line, so a typo or an unknown object fails the test at
    /// once instead of being passed over.
    /// </summary>
    static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.StartsWith("accelFwd=", Scene.Run(line));
        }
    }

    static BikeControl Bike { get { return Scene.Get<BikeControl>("car"); } }
    static CollisionScript Script { get { return Scene.Get<CollisionScript>("car"); } }
    static bool Active(string name) { return Scene.Objects[name].activeSelf; }
    static Vector3 At(string name) { return Scene.Objects[name].transform.position; }

    /// <summary>
    /// Stores the level being played as levelConditions and the highest unlocked one as Level.
    /// </summary>
    static void Level(int playing, int unlocked)
    {
        Run("pref levelConditions " + playing, "pref Level " + unlocked);
    }

    [Fact]
    public void GasRampsAtSensitivityAndTorvonoHoldsFull()
    {
        // After 5 frames the gas is 0.5 and after 0.3 s it is 1, which shows a rise of 5 per
        // second capped at 1.
        Run("down Gas", "wait 0.1");
        Assert.Equal(0.5f, Bike.accelFwd, 3);
        Run("wait 0.2");
        Assert.Equal(1f, Bike.accelFwd, 3);
        // Releasing lowers it at the same rate: 1 falls to 0.5 in 0.1 s.
        Run("up Gas", "wait 0.1");
        Assert.Equal(0.5f, Bike.accelFwd, 3);
        // After the full fall, setting torvono_says brings back full gas within a single frame.
        Run("wait 0.2", "set Gas torvono_says true", "wait 0.02");
        Assert.Equal(1f, Bike.accelFwd);
    }

    [Fact]
    public void BrakeStopsGasAndReversesWhileHeld()
    {
        // Holding brake together with gas keeps the gas at 0 and drives accelBack to -0.5 in 0.1
        // s.
        Run("down Gas", "down Brake", "wait 0.1");
        Assert.Equal(0f, Bike.accelFwd);
        Assert.Equal(-0.5f, Bike.accelBack, 3);
        Run("up Brake", "wait 0.3");
        Assert.Equal(0f, Bike.accelBack);
    }

    [Fact]
    public void LeftAndRightSteerThenCentre()
    {
        Run("down Left", "wait 0.1");
        Assert.Equal(-0.5f, Bike.steerAmount, 3);
        Run("up Left", "down Right", "wait 0.3");
        Assert.Equal(1f, Bike.steerAmount, 3);
        Run("up Right", "wait 0.3");
        Assert.Equal(0f, Bike.steerAmount);
    }

    [Fact]
    public void SteeringHoldsOnlyAboveTheThreshold()
    {
        // With sensitivity 1, 6 frames give -0.12. Two frames of steady return would leave -0.08,
        // so the test expects that small remainder to be dropped to 0.
        Run("set Left sensitivity 1", "down Left", "wait 0.12");
        Assert.Equal(-0.12f, Bike.steerAmount, 3);
        Run("up Left", "wait 0.04");
        Assert.Equal(0f, Bike.steerAmount);
    }

    [Fact]
    public void LevelStartHidesAnimationsAndResumesTimeAndAudio()
    {
        // These statics survive Build, so setting them first shows that the script's Start puts
        // them back.
        Time.timeScale = 0;
        AudioListener.pause = true;
        Scene.Build();
        Assert.False(Active("anim") || Active("anim2") || Active("p_anim"));
        Assert.Equal(0, Script.int_count);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void GoalParksCarRaisesLevelAndHidesControls()
    {
        Level(1, 1);
        Run("enter intermediate");
        Assert.True(Scene.Get<Rigidbody>("car").isKinematic);
        Assert.Equal(new Vector3(78.6f, 0f, 303.1f), At("car"));
        Assert.Equal(90f, Scene.Objects["car"].transform.rotation.eulerAngles.y);
        Assert.Equal(Vector3.zero, At("intermediate"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.Equal(0f, Scene.Get<Image>("Left").color.a);
        Assert.False(Active("map") || Active("m_camera"));
        Assert.True(Active("anim"));
    }

    [Fact]
    public void CompletionScreenSlidesInThenAdAndTimeStop()
    {
        Level(1, 1);
        // 0.02 s past the 5 s animation: 5.1 s hides it and moves timer and pause_button to y 4.
        // The screen is mid-slide at 0.7 s and arrives at 1.1 s.
        Run("enter intermediate", "wait 5.1");
        Assert.False(Active("anim"));
        Assert.Equal(4f, At("timer").y);
        Assert.Equal(4f, At("pause_button").y);
        Run("wait 0.7");
        Assert.InRange(At("level_complete_screen").y, 1f, 9f);
        Run("wait 0.4");
        Assert.Equal(0f, At("level_complete_screen").y);
        Assert.Contains("Ad shown: Chartboost", output.ToString());
        Assert.True(AudioListener.pause);
        Assert.Equal(1f, Time.timeScale);
        // The time stop comes later than the ad: timeScale is still 1 when the screen arrives and
        // is 0 only 0.82 s after.
        Run("wait 0.82");
        Assert.Equal(0f, Time.timeScale);
    }

    [Theory]
    [InlineData(1, "anim", 5f, "level_complete_screen")]
    [InlineData(2, "anim2", 4f, "level_complete_screen")]
    [InlineData(4, "anim2", 4f, "level_complete_screen")]
    [InlineData(5, "p_anim", 5f, "level_complete_screen")]
    [InlineData(7, "anim2", 4f, "level_complete_screen")]
    [InlineData(8, "anim", 5f, "game_complete_screen")]
    public void EachLevelShowsItsAnimationForItsTimeThenItsScreen(int level, string anim, float seconds, string screen)
    {
        Level(level, 1);
        // Waits 0.1 s less than the animation's time, e.g. 3.9 s for level 2, so the animation
        // must still be showing; the extra 1.2 s then passes its end.
        Run("enter intermediate", "wait " + (seconds - 0.1f));
        Assert.True(Active(anim));
        // Only on level 7 does the intermediate stay at its starting x of 100.
        Assert.Equal(level == 7, At("intermediate").x == 100f);
        Run("wait 1.2");
        Assert.False(Active(anim));
        Assert.Equal(0f, At(screen).y);
    }

    /// <summary>
    /// The level rises only when the one played is the newest unlocked one: 2 of 2 gives 3, 2 of 3
    /// keeps 3, and 8 of 8 stays 8.
    /// </summary>
    [Theory]
    [InlineData(2, 2, 3)]
    [InlineData(2, 3, 3)]
    [InlineData(8, 8, 8)]
    public void LevelRisesOnlyWhenTheNewestBelowEightIsFinished(int playing, int unlocked, int saved)
    {
        Level(playing, unlocked);
        Run("enter intermediate");
        Assert.Equal(saved, PlayerPrefs.GetInt("Level"));
    }

    [Theory]
    [InlineData(3, 3)]
    [InlineData(6, 4)]
    public void CheckpointsHandControlsBackUntilTheLastEntryCompletes(int level, int entries)
    {
        Level(level, level);
        // Every entry before the last is a checkpoint. Each one hides the controls, then 0.02 +
        // 5.08 s later hands them back with the car upright and free, counts one more entry and
        // leaves Level unchanged.
        for (int i = 1; i < entries; i++)
        {
            Run("enter intermediate", "wait 0.02");
            Assert.True(Active("anim"));
            Assert.NotEqual(100f, At("intermediate").x);
            Assert.Equal(0f, Scene.Get<Image>("Gas").color.a);
            Run("wait 5.08");
            Assert.False(Active("anim"));
            Assert.Equal(1f, Scene.Get<Image>("Gas").color.a);
            Assert.Equal(0.03695989f, At("car").y);
            Assert.Equal(Vector3.zero, Scene.Objects["car"].transform.rotation.eulerAngles);
            Assert.False(Scene.Get<Rigidbody>("car").isKinematic);
            Assert.Equal(i, Script.int_count);
            Assert.Equal(level, PlayerPrefs.GetInt("Level"));
        }
        // The final entry behaves like an ordinary goal: the level rises and the car is parked.
        Run("enter intermediate");
        Assert.Equal(level + 1, PlayerPrefs.GetInt("Level"));
        Assert.Equal(new Vector3(78.6f, 0f, 303.1f), At("car"));
        Run("wait 6.1");
        Assert.Equal(0f, At("level_complete_screen").y);
    }

    [Fact]
    public void HurdleShowsInstantCar()
    {
        Run("enter hurdle");
        Assert.True(Active("instant_car"));
    }

    [Fact]
    public void GameOverShowsItsScreenThenAdAndTimeStop()
    {
        Run("hit gameover");
        Assert.True(Script.game_over);
        Assert.True(Scene.Get<Rigidbody>("car").isKinematic);
        Assert.False(Active("map"));
        Assert.Equal(0f, Scene.Get<Image>("Brake").color.a);
        // A second crash while the screen slides in starts no second ad.
        Run("wait 0.3", "hit TrafficCar", "wait 0.8");
        Assert.Equal(4f, At("timer").y);
        Assert.Equal(0f, At("game_over_screen_1").y);
        Assert.Contains("Ad shown: Unity Ads", output.ToString());
        Assert.True(AudioListener.pause);
        Run("wait 0.82");
        Assert.Equal(0f, Time.timeScale);
        // Exactly one ad line appears in the whole output, so neither the second crash nor a
        // completion showed another.
        Assert.Single(Regex.Matches(output.ToString(), "Ad shown"));
    }

    [Fact]
    public void GameOverBlocksALaterGoal()
    {
        Level(1, 1);
        // The crash comes first, so the goal afterwards neither raises the level nor moves the
        // intermediate.
        Run("hit TrafficCar", "enter intermediate");
        Assert.True(Script.game_over);
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.Equal(100f, At("intermediate").x);
    }

    [Fact]
    public void GoalBlocksALaterGameOver()
    {
        Level(1, 1);
        // The goal comes first, so the crash afterwards leaves game_over false and the game-over
        // screen at y 10.
        Run("enter intermediate", "hit gameover", "wait 1.1");
        Assert.False(Script.game_over);
        Assert.Equal(10f, At("game_over_screen_1").y);
    }

    [Fact]
    public void PrisonSlidesHidesAndOnLevelSixShowsTheScreen()
    {
        Level(6, 6);
        // The camera is made inactive beforehand, so seeing it active later shows the script
        // turned it back on.
        Scene.Objects["m_camera"].SetActive(false);
        // "set car" reaches CollisionScript, the first behaviour on the car that has this field.
        Run("set car isAnim3started true", "wait 0.02");
        Assert.False(Active("Prison2") || Active("Prison3") || Active("Prison4"));
        Assert.Equal(341.03f, At("Prison").x);
        Run("wait 1.5");
        Assert.InRange(At("Prison").z, -160.62f, -154.83f);
        Run("wait 0.6");
        Assert.False(Active("Prison"));
        Run("wait 1.9");
        Assert.True(Active("m_camera"));
        Assert.False(Script.isAnim3started);
        Run("wait 1.1");
        Assert.Equal(0f, At("level_complete_screen").y);
        Run("wait 0.82");
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void NoSavedLevelMakesTheGoalDoNothing()
    {
        // The state is captured right after Build. With levelConditions 0, an entry and a frame
        // must leave the printed line unchanged.
        string before = Scene.State();
        Run("pref levelConditions 0", "enter intermediate", "wait 0.02");
        Assert.Equal(before, Scene.State());
    }
}
