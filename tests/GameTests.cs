/*
 * Tests the game end to end through Program.Start, Program.Run and Program.Status, asserting on
 * the status line or on objects found by name. The engine keeps its state in static fields, so the
 * assembly-wide attribute turns off parallel runs and each test restarts with Program.Start. Play
 * restarts and runs commands, More continues from the current state, To builds the four clicks
 * from the menu into a mission's first level, Kills repeats kill, and Finish plays a classic
 * mission's five levels. Global and Game look up the persistent objects anew each time.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    //starts the game and plays the lines; returns the last status line
    static string Play(params string[] lines)
    {
        // Start first clears the engine's objects, routines, input and time, so each Play begins
        // at the menu; More carries on from wherever the last call left off.
        Program.Start();
        return More(lines);
    }

    static string More(params string[] lines)
    {
        string status = null;
        foreach (var line in lines) status = Program.Run(line);
        return status;
    }

    //from the menu to the first level of mission m
    static string[] To(int m) => new[] { "click Menu triggerMenuBehavior 1", "click MissionSelect SelectMission " + m, "click MissionSelect StartMission", "click Intro startGame" };

    static string Kills(int n) => More(Enumerable.Repeat("kill", n).ToArray());

    //plays a classic mission's five levels through
    static string Finish()
    {
        // Level l gets 4 + l kills, from 5 in level 1 up to 9 in level 5, each followed by 2 s,
        // after which the tests expect the next level or the completion scene.
        string status = null;
        for (int l = 1; l <= 5; l++)
        {
            Kills(4 + l);
            status = More("wait 2");
        }
        return status;
    }

    static GameGlobal Global => GameObject.Find("_GameGlobal").GetComponent<GameGlobal>();
    static GameManager Game => GameObject.Find("_GameManager").GetComponent<GameManager>();

    [Fact]
    public void MenuButtonsLeadToTheFirstLevelAndAHitAtZeroScoreEndsTheGame()
    {
        Assert.StartsWith("scene: M1Level1 | level: 1 | score: 0 |",
            Play("click Menu triggerMenuBehavior 1", "click MissionSelect StartMission", "click Intro startGame"));
        // At score 0 a hit removes the ship, and the switch to GameOver is expected between 2.9
        // and 3.1 s later.
        Assert.DoesNotContain("ship:", More("hit Enemy"));
        Assert.StartsWith("scene: M1Level1", More("wait 2.9"));
        Assert.StartsWith("scene: GameOver", More("wait 0.2"));
    }

    [Fact]
    public void MainMenu()
    {
        var scenes = new[] { "MissionSelect", "Menu", "Profiles", "CharacterSelect", "Credits" };
        for (int i = 1; i <= 5; i++)
        {
            // Both clicks find an object named Menu, because Scenes gives Credits and every other
            // plain scene one; index i is expected to open scenes[i - 1].
            Assert.StartsWith("scene: " + scenes[i - 1] + " ", Play("click Menu triggerMenuBehavior 5", "click Menu triggerMenuBehavior " + i));
        }
        foreach (var i in new[] { 0, 9 })
        {
            // 0 and 9 lie outside 1 to 5 and are expected to quit, leaving the scene as it was.
            Assert.StartsWith("scene: Menu ", Play("click Menu triggerMenuBehavior " + i));
            Assert.True(Engine.quit);
        }
        Play("click Menu closeInstructions");
        Assert.Null(GameObject.Find("ControlPanel"));

        // LoadScene only marks the load; the frames of "wait 0.1" carry it out, after which the
        // level's objects must be gone.
        Play(To(1));
        SceneManager.LoadScene("Menu");
        More("wait 0.1");
        Assert.Null(GameObject.Find("_GameManager"));
        Assert.Null(GameObject.Find("GameUI"));
    }

    [Fact]
    public void MissionSelect()
    {
        Program.Start();
        // Set before mission select is entered, so that three of the six buttons are expected to
        // be active there.
        Global.levelsUnlocked = 3;
        More("click Menu triggerMenuBehavior 1");
        Assert.Equal(3, Enumerable.Range(1, 6).Count(i => GameObject.Find("Mission" + i) != null));
        var description = GameObject.Find("Description").GetComponent<TextMeshProUGUI>();
        Assert.Equal("Protect the diplomat from enemy attacks", description.text);
        // Picking mission 5 changes the description, and starting then opens M5Intro with
        // selectedMission 5.
        More("click MissionSelect SelectMission 5");
        Assert.Equal("Break the targets", description.text);
        Assert.StartsWith("scene: M5Intro ", More("click MissionSelect StartMission"));
        Assert.Equal(5, Global.selectedMission);
    }

    [Fact]
    public void MissionIntro()
    {
        var scenes = new[] { "MissionSelect", "CharacterSelect", "Menu", "Credits", "Ending", "M1Intro" };
        for (int i = 1; i <= 6; i++)
        {
            Assert.StartsWith("scene: " + scenes[i - 1] + " ",
                Play("click Menu triggerMenuBehavior 1", "click MissionSelect StartMission", "click Intro changeScene " + i));
        }

        Play(To(3));
        More("click Level LoadMenu");
        // Escort.Start calls DontDestroyOnLoad, so the ship survives the return to Menu; starting
        // a mission from select is expected to remove it.
        Assert.NotNull(GameObject.Find("EscortedShip"));
        More("click Menu triggerMenuBehavior 1", "click MissionSelect StartMission");
        Assert.Null(GameObject.Find("EscortedShip"));
    }

    [Fact]
    public void ShipSetUp()
    {
        Assert.Contains("pilot: A. Terenkati", Play(To(1)));
        Assert.Equal(180, GameObject.Find("Player").GetComponent<Player>().moveSpeed);
        Assert.Equal(3, GameObject.Find("ProjectileSpawn").GetComponent<Shoot>().rateOfFire);

        // Values set after Start but before the level loads are what the level's setup is expected
        // to pick up.
        Program.Start();
        Global.selectedShip = new Sprite();
        Global.characterFace = new Sprite();
        Global.characterName = "B. Ready";
        Global.shipAttack = 2;
        Global.shipSpeed = 5;
        Assert.Contains("pilot: B. Ready", More(To(1)));
        Assert.Equal(300, GameObject.Find("Player").GetComponent<Player>().moveSpeed);
        Assert.Equal(2, GameObject.Find("ProjectileSpawn").GetComponent<Shoot>().rateOfFire);
        Assert.Same(Global.selectedShip, GameObject.Find("Player").GetComponent<SpriteRenderer>().sprite);
        Assert.Same(Global.characterFace, Game.pilotImage.sprite);
    }

    [Fact]
    public void Flying()
    {
        Assert.Contains("ship: 282,61", Play(To(1)));
        More("press Right");
        // 465.6 is 282 plus 51 frames of 3.6, which matches moveSpeed 180 times 0.02 s: one frame
        // for "press Right" and 50 for "wait 1". After the release the x stays put.
        Assert.Contains("ship: 465.6,61", More("wait 1"));
        Assert.Contains("ship: 465.6,61", More("release Right", "wait 1"));
    }

    [Fact]
    public void Firing()
    {
        Play(To(1));
        Assert.Contains("shots: 3", More("press Space", "wait 1"));
        Game.stopFiring = true;
        // Status counts every projectile still in the scene, so an unchanged 3 means none was
        // fired while stopFiring was set.
        Assert.Contains("shots: 3", More("wait 1"));
    }

    [Fact]
    public void BeingHit()
    {
        Play(To(1));
        // Expected scores: 33 after three kills, 10 off for a plain hit, 20 off for multiplier 2,
        // and the boss hit leaves 0 and takes the ship away.
        Assert.Contains("score: 33.00", Kills(3));
        Assert.Contains("score: 23.00 ", More("hit Enemy"));
        Assert.Contains("score: 3.00 ", More("hit Enemy 2"));
        var status = More("hit Boss 0.5");
        Assert.Contains("score: 0.00 ", status);
        Assert.DoesNotContain("ship:", status);
    }

    [Fact]
    public void Collecting()
    {
        Play(To(2));
        Assert.Contains("score: 7.00 | collected: 0/5", More("kill"));
        // The kill leaves a collectible copy and no active Enemy, until one reappears within 10 s.
        Assert.NotNull(GameObject.Find("Collectible(Clone)"));
        Assert.Null(GameObject.Find("Enemy"));
        More("wait 10");
        Assert.NotNull(GameObject.Find("Enemy"));

        Assert.Contains("score: 13.00 | collected: 1/5", More("hit Collectible"));
        Assert.Null(GameObject.Find("Collectible(Clone)"));
        More("kill exempt");
        Assert.Null(GameObject.Find("Collectible(Clone)"));
        // "hit Collectible 3" sets the collectible's multiplier to 3, taking the count from 1 to
        // 4.
        Assert.Contains("collected: 4/5", More("hit Collectible 3"));
        More("hit Collectible", "hit Collectible");
        Assert.StartsWith("scene: M2Level1 ", More("wait 1.9"));
        // The level ends between 1.9 and 2.1 s later; level 2's goal is 10, and the score of 38
        // carries over.
        Assert.Contains("scene: M2Level2 | level: 2 | score: 38.00 | collected: 0/10", More("wait 0.2"));
    }

    [Fact]
    public void ClassicLevels()
    {
        Play(To(1));
        Assert.Contains("score: 60.00", Kills(5));
        Assert.StartsWith("scene: M1Level2 | level: 2 ", More("wait 2"));
        Assert.Contains("score: 86.00", Kills(1));
        Kills(5);
        Assert.StartsWith("scene: M1Level3 | level: 3 ", More("wait 2"));
    }

    [Fact]
    public void MissionComplete()
    {
        Play(To(1));
        Assert.StartsWith("scene: M1Complete ", Finish());
        Assert.Equal(2, Global.levelsUnlocked);
        Assert.True(Global.score > 0);
        Assert.Null(GameObject.Find("Player"));

        //the global score and unlocks keep the higher value, and there are six missions
        Program.Start();
        Global.levelsUnlocked = 5;
        Global.score = 999999;
        More(To(1));
        Finish();
        // setLevelsUnlocked only raises the count, so the preset 5 stays, and finishing mission 6
        // caps it at 6.
        Assert.Equal(5, Global.levelsUnlocked);
        Assert.Equal(999999, Global.score);
        More(To(6));
        Assert.StartsWith("scene: M6Complete ", Finish());
        Assert.Equal(6, Global.levelsUnlocked);
    }

    [Fact]
    public void TimedMode()
    {
        Play(To(5));
        // Mission 5 runs the timed mode; the countdown is expected to hold at 30.00 until about 5
        // s in.
        Assert.Contains("timer: 30.00", More("wait 4.9"));
        Assert.DoesNotContain("timer: 30.00", More("wait 0.2"));
        Assert.NotNull(GameObject.Find("Target(Clone)"));
        Assert.Contains("collected: 1 |", More("kill"));
        Assert.True(GameObject.Find("RedFirework(Clone)") || GameObject.Find("BlueFirework(Clone)"));
        Assert.Contains("collected: 1 |", More("kill exempt"));

        More("wait 30.9");
        // After the countdown's 30 s, firing stops and no Enemy-tagged object is left active; the
        // next level's countdown is 35.
        Assert.True(Game.stopFiring);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        Assert.StartsWith("scene: M5Level2 | level: 2 ", More("wait 2"));
        Assert.Equal(35, Game.timer.GetComponent<Timer>().countdownTime);
        Assert.False(Game.stopFiring);

        Assert.StartsWith("scene: M5Level5 ", More("wait 140"));
        var timer = More("wait 1").Split('|').First(p => p.Contains("timer"));
        // In the last level the timer field is expected to stay the same from one second to the
        // next.
        Assert.Contains(timer, More("wait 1"));
        More("kill");
        Assert.StartsWith("scene: M5Complete ", More("wait 2"));
    }

    [Fact]
    public void AsteroidsMode()
    {
        Play(To(4));
        More("wait 4.9");
        Assert.Null(GameObject.Find("Asteroid(Clone)"));
        More("wait 0.2");
        var rock = GameObject.Find("Asteroid(Clone)");
        // The rock spawns at one of the two points that Scenes places at height 400. As the first
        // active Enemy, it is what kill picks and deactivates, and the same object becomes active
        // again later.
        Assert.Equal(400, rock.transform.position.y);
        Assert.Contains("score: 8.00 ", More("kill"));
        Assert.False(rock.activeSelf);
        More("wait 10");
        Assert.True(rock.activeSelf);
    }

    [Fact]
    public void Escort()
    {
        Program.Start();
        Global.score = 100;
        Assert.Contains("score: 100.00", More(To(3)));
        // The preset global score of 100 is expected in the level, and an exempt kill adds 52.
        Assert.Contains("score: 152.00", More("kill exempt"));
        Assert.Null(GameObject.Find("Enemy"));
        More("wait 10");
        Assert.NotNull(GameObject.Find("Enemy"));
        Assert.Equal(5, Game.enemiesRemaining);

        // Escort takes 10 × multiplier per Enemy hit, so a plain hit leaves 90. After the next
        // level restores 100, "hit Enemy 10" takes all 100, health reaches 0 and escortDestroyed
        // ends the game.
        Assert.Contains("escort: 90 ", More("hit Enemy EscortedShip"));
        Kills(5);
        Assert.Contains("escort: 100 ", More("wait 2"));
        More("hit Enemy 10 EscortedShip");
        Assert.StartsWith("scene: M3Level2", More("wait 2.9"));
        Assert.StartsWith("scene: GameOver", More("wait 0.2"));
    }

    [Fact]
    public void EscortMissionsGoOnPastTheirSecondLevel()
    {
        Play(To(3));
        Kills(5);
        More("wait 2");
        Kills(6);
        Assert.StartsWith("scene: M3Level3 ", More("wait 2"));
    }

    [Fact]
    public void EnemyWaves()
    {
        Play(To(1));
        More("wait 0.9");
        // The wave that Scenes sets to start at 1 s is expected to appear between 0.9 and 1.1 s.
        Assert.Null(GameObject.Find("Wave(Clone)"));
        More("wait 0.2");
        Assert.NotNull(GameObject.Find("Wave(Clone)"));
    }

    [Fact]
    public void Pause()
    {
        Play(To(1));
        Assert.Contains("paused: True", More("press Escape"));
        Assert.NotNull(GameObject.Find("PausePanel"));
        // While the game is paused, no wave appears even after 2 s.
        More("wait 2");
        Assert.Null(GameObject.Find("Wave(Clone)"));
        // Escape must be released before it is pressed again, because Engine.Press marks a key as
        // newly down only when it was not already held.
        Assert.Contains("paused: False", More("release Escape", "press Escape"));
        Assert.Null(GameObject.Find("PausePanel"));

        More("release Escape", "press Escape");
        // Leaving for the menu from pause must restore timeScale 1 and clear gamePaused; the Menu
        // scene has no Level object, so the status shows no paused field.
        Assert.Equal("scene: Menu | music: Menu", More("click Level LoadMenu"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(PauseMenu.gamePaused);
    }

    [Fact]
    public void QuoteCard()
    {
        Play(To(1));
        var quote = GameObject.Find("QuoteCard").GetComponent<TextMeshProUGUI>();
        Kills(5);
        More("wait 2");
        // After level 2 begins, the second quote from Scenes is expected, split over two lines;
        // changeQuote 6, past the five quotes, leaves it unchanged.
        Assert.Equal("Aim\ntrue", quote.text);
        More("click QuoteCard changeQuote 6");
        Assert.Equal("Aim\ntrue", quote.text);
    }

    [Fact]
    public void Music()
    {
        Program.Start();
        Assert.EndsWith("music: Menu", Program.Status());
        Assert.EndsWith("music: MissionSelect", More("click Menu triggerMenuBehavior 1"));
        Assert.EndsWith("music: M1Intro", More("click MissionSelect StartMission"));
        Assert.EndsWith("music: M1Level1", More("click Intro startGame"));
        Kills(5);
        // The clip still bears the first level's name, because Scenes names the manager's bgm only
        // when it builds a new _GameManager.
        Assert.EndsWith("music: M1Level1", More("wait 2"));
        Assert.True(GameObject.Find("_GameGlobal").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void CommandErrorsSaySoAndTheGameGoesOn()
    {
        Program.Start();
        Assert.Equal("unknown command: jump", Program.Run("jump"));
        Assert.Equal("error: bad argument: Tab", Program.Run("press Tab"));
        Assert.Equal("error: bad argument: soon", Program.Run("wait soon"));
        Assert.Equal("error: no object: Nobody", Program.Run("click Nobody startGame"));
        Assert.StartsWith("error: SendMessage fly", Program.Run("click Menu fly"));
        Assert.StartsWith("scene: MissionSelect ", Program.Run("click Menu triggerMenuBehavior 1"));
    }
}
