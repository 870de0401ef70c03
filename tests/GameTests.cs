/*
 * xUnit tests drive the game through Player.Type with the same commands the console accepts, then
 * check object visibility, sounds and the car's position after set amounts of simulated time. Play
 * registers the layouts, clears axis values left by an earlier test and queues a scene, then waits
 * one frame so the layout is built before the test's own lines run. The helpers look objects up by
 * name through Player.Find, so Shown treats a missing object as not shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Player;

public class GameTests
{
    // Loads a scene afresh and types the lines.
    static void Play(string scene, params string[] lines)
    {
        Scenes.Register();
        Input.Axes.Clear();
        SceneManager.LoadScene(scene);
        // One 0.02 s frame builds the queued scene and runs its Awake and Start.
        Run(lines.Prepend("wait .02").ToArray());
    }

    static void Run(params string[] lines) => Assert.All(lines, line => Assert.True(Type(line)));
    static bool Shown(string name) => Find(name)?.activeSelf == true;
    static bool Plays(string name, string clip) => Find(name).GetComponent<AudioSource>() is { isPlaying: true } a && a.clip.name == clip;
    static bool Visible => Find("Body").GetComponent<MeshRenderer>().enabled;
    static bool Music => Plays("bgmSource", "music");
    static Vector3 Car => Find("Car").transform.position;
    static GameObject[] Obstacles => Engine.Objects.Where(o => o.activeSelf && o.tag == "Obstacle").ToArray();

    [Fact]
    public void MenuPlayLoadsLevel1()
    {
        Play("Menu", "play");
        Assert.True(SceneManager.ActiveScene == "Level1" && Shown("EnterPanel"));
    }

    [Fact]
    public void CountdownRunsOnceAndStartsTheCarAtGo()
    {
        Play("Level1", "enter");
        Assert.True(!Shown("EnterPanel") && Plays("sfxSource", "countdown"));
        // The empty name matches no object, so the last pass checks that GoPanel is shown and
        // nothing after it.
        string[] panels = ["ThreePanel", "TwoPanel", "OnePanel", "GoPanel", ""];
        // Each pass checks, then waits one second (50 frames): three, two, one and go show in turn
        // while the car stays at z 0 with no music.
        for (var i = 0; i < 4; i++, Run("wait 1"))
            Assert.True(Shown(panels[i]) && !Shown(panels[i + 1]) && Car.z == 0 && !Music);
        Assert.True(Car.z > 0 && Music);
        // A second enter after the countdown must not start it again.
        Run("enter", "wait 1.5");
        Assert.DoesNotContain(panels, Shown);
    }

    [Fact]
    public void CarDrivesAndSteersAfterTheCountdown()
    {
        Play("Level1", "right", "wait 1");
        // Steering held before the countdown moves the car neither sideways nor forward.
        Assert.Equal(0, Car.x + Car.z);
        Run("straight", "enter", "wait 4");
        Assert.True(Car is { x: 0, y: .25f, z: > 5 } && Find("Dust1").GetComponent<ParticleSystem>().isPlaying);
        Run("right", "wait .3");
        Assert.True(Car.x > .5f);
    }

    [Fact]
    public void EscPausesOutsideTheCountdownAndResumeGoesOn()
    {
        Play("Level1", "enter", "esc");
        Assert.False(Shown("PausePanel"));
        Run("wait 4", "esc");
        var z = Car.z;
        Run("wait 1");
        // While paused, car and sphere keep the same z for a whole second.
        Assert.True(Shown("PausePanel") && z == Car.z && z == Find("Sphere").transform.position.z && !Music);
        Run("resume", "wait .5");
        Assert.True(!Shown("PausePanel") && Car.z > z && Music && Plays("sfxSource", "resume"));
    }

    [Fact]
    public void MenuButtonLoadsTheMenu()
    {
        Play("Level1", "esc", "menu", "wait .02");
        Assert.NotNull(Find("Menu"));
    }

    [Fact]
    public void ObstacleTakesAHeartAndNoneWhileTheCarBlinks()
    {
        Play("Level1", "enter", "wait 4.6");
        Assert.True(!Shown("Heart3") && Plays("Car", "hit") && !Visible);
        Obstacles[0].transform.position = Car + new Vector3(0, .25f, 2);
        Run("wait .8");
        Assert.True(Shown("Heart2") && Obstacles.Length == 2 && Visible);
    }

    [Fact]
    public void HealGivesAHeartBackUpToThree()
    {
        // Runs twice: at 3 s, before any hit, and at 4.6 s, after the first hit has hidden Heart3;
        // both times the pickup must leave Heart1 and Heart3 shown and disappear.
        foreach (var wait in new[] { "wait 3", "wait 4.6" })
        {
            Play("Level1", "enter", wait);
            Find("Heal").transform.position = Car;
            Run("wait .1");
            Assert.True(Shown("Heart1") && Shown("Heart3") && Find("Heal") == null);
        }
    }

    [Fact]
    public void ThreeHitsKillTheCarAndRRestarts()
    {
        Play("Level1", "enter", "wait 8");
        var z = Car.z;
        Run("wait 1");
        Assert.True(Shown("DeathPanel") && !Shown("Heart1") && !Visible && Car.z == z && Plays("sfxSource", "death")
            && Find("Death").GetComponent<ParticleSystem>().isPlaying);
        // After r and one more frame, the enter panel shows again and the car is back at z 0.
        Run("r", "wait .02");
        Assert.True(Shown("EnterPanel") && Car.z == 0);
    }

    [Fact]
    public void ClearLineShowsClearAndFinishLoadsTheNextLevel()
    {
        Play("Level1", "enter", "wait 3", "right", "wait .3", "straight", "wait 6.8");
        Assert.True(Shown("Clear"));
        Run("wait 1.5");
        Assert.Equal("Level2", SceneManager.ActiveScene);
    }

    [Fact]
    public void PickupBobsAndTurnsAQuarterASecond()
    {
        Play("Level1");
        var heal = Find("Heal").transform;
        // 50 frames of .02 s make one second, and Type returns true, so each entry is the height
        // after one more frame.
        var heights = Enumerable.Range(0, 50).Select(_ => Type("wait .02") ? heal.position.y : 0).ToList();
        Assert.True(heights.Min() is > .449f and < .46f && heights.Max() is > .54f and < .551f);
        // Counting Play's first frame, this is the angle after 1.02 s.
        Assert.InRange(heal.rotation.eulerAngles.y, 88, 94);
    }

    [Fact]
    public void EachSpawnPointLeavesOneObstacleInItsPlace()
    {
        Play("Level1");
        // Find also sees inactive objects, so null means no spawn point is left in the scene; the
        // obstacles sit at the spawn points' z values.
        Assert.Null(Find("Spawn"));
        Assert.Equal([20f, 40f, 60f], Obstacles.Select(o => o.transform.position.z));
    }
}
