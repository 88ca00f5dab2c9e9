/*
 * Runs on each sceneLoaded, after the old scene's unkept objects have been destroyed, and picks
 * what to build from the scene name. Names like M1Level2 build a level, names like M3Intro build a
 * menu named Intro that is told its mission, MissionSelect builds a menu with six hidden mission
 * buttons, and any other name builds a plain menu named Menu. Level builds the _GameManager with
 * its UI, player and mode-specific parts only when none is active, but adds a fresh Level object
 * with one enemy wave and a hidden pause panel on every level load. Prefabs are kept out of the
 * scene, and Set fills private fields by reflection.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

// Builds each scene's objects when it loads, as the game's scenes would hold them, with blank
// placeholder art and one blank music clip a scene, named after it.
public static class Scenes
{
    //game mode of each mission: classic, collect, escort, asteroids, timed targets, classic
    static readonly int[] gameModes = { 1, 2, 5, 3, 4, 1 };

    public static void Build(Scene scene)
    {
        // Both patterns are anchored, so names such as M1Complete or GameOver match neither and
        // become plain menus.
        var level = Regex.Match(scene.name, @"^M(\d+)Level(\d+)$");
        var intro = Regex.Match(scene.name, @"^M(\d+)Intro$");
        if (level.Success)
        {
            Level(scene.name, int.Parse(level.Groups[1].Value), int.Parse(level.Groups[2].Value));
        }
        else if (intro.Success)
        {
            // For example, "M5Intro" gives the intro mission 5.
            Menu("Intro", scene.name).AddComponent<IntroBehavior>().currentMission = int.Parse(intro.Groups[1].Value);
        }
        else if (scene.name == "MissionSelect")
        {
            var select = Menu("MissionSelect", scene.name).AddComponent<LevelSelect>();
            select.missionDescText = Text("Description", select.gameObject, "");
            select.missionButtons = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                // Buttons Mission1 to Mission6 start inactive, so GameObject.Find misses each one
                // until something activates it.
                select.missionButtons[i] = Child("Mission" + (i + 1), select.gameObject);
                select.missionButtons[i].SetActive(false);
            }
        }
        else
        {
            Menu("Menu", scene.name);
            if (scene.name == "Menu")
            {
                new GameObject("ControlPanel");
            }
        }
    }

    static void Level(string scene, int m, int l)
    {
        // Skipped when an active _GameManager is already present at load; the Level object below
        // is built either way.
        if (!GameObject.Find("_GameManager"))
        {
            // Escort looks the manager up by this Manager tag.
            var manager = new GameObject("_GameManager") { tag = "Manager" };
            var game = manager.AddComponent<GameManager>();
            manager.AddComponent<AudioSource>();
            game.currentMission = m;
            game.currentLevel = l;
            // m must be 1 to 6; mission 3 reads gameModes[2] = 5, the escort mode.
            game.gameMode = gameModes[m - 1];
            game.goalCollected = 5;
            game.bgm = new AudioClip { name = scene };
            // The prefab stays out of the scene, and its Collectible component is carried onto
            // every copy made from it.
            game.collectible = Prefab("Collectible", "Collectible");
            game.collectible.AddComponent<Collectible>();
            game.FireworkTypes = new[] { "Red", "Blue" };
            if (game.gameMode == 3 || game.gameMode == 4)
            {
                // Modes 3 and 4 spawn from two points at height 400, asteroids in mode 3 and
                // targets in mode 4, both tagged Enemy.
                game.spawnPoints = new[] { Child("SpawnPoint1", manager), Child("SpawnPoint2", manager) };
                game.spawnPoints[0].transform.position = new Vector3(100, 400, 0);
                game.spawnPoints[1].transform.position = new Vector3(400, 400, 0);
                game.spawnObjects = new[] { Prefab(game.gameMode == 3 ? "Asteroid" : "Target", "Enemy") };
            }

            var ui = new GameObject("GameUI");
            game.ui = ui.AddComponent<Canvas>();
            game.levelText = Text("LevelText", ui, l.ToString());
            game.scoreText = Text("ScoreText", ui, "0");
            game.collectibleText = Text("CollectibleText", ui, "");
            game.pilotName = Text("PilotName", ui, "");
            game.pilotImage = Child("PilotImage", ui).AddComponent<UnityEngine.UI.Image>();
            if (game.gameMode == 4)
            {
                game.timer = Child("Timer", ui);
                var timer = game.timer.AddComponent<Timer>();
                // Only mode 4 has a timer, which starts from 30 seconds.
                timer.countdownTime = 30;
                timer.uiText = game.timer.AddComponent<TextMeshProUGUI>();
            }
            var card = Child("QuoteCard", ui);
            var quotes = card.AddComponent<QuoteField>();
            Set(quotes, "quoteArray", new[] { "Fly<br>first", "Aim<br>true", "Hold<br>fast", "Stay<br>sharp", "Come<br>home" });
            Set(quotes, "textField", card.AddComponent<TextMeshProUGUI>());
            Set(game, "quoteField", card);
            Set(game, "playerShipDefault", new Sprite { name = "PlayerShip" });
            Set(game, "pilotImageDefault", new Sprite { name = "PilotFace" });

            game.player = new GameObject("Player");
            // The tests expect this start position to show as "ship: 282,61".
            game.player.transform.position = new Vector3(282, 61, 5);
            game.player.AddComponent<Player>();
            game.player.AddComponent<Rigidbody2D>();
            game.player.AddComponent<SpriteRenderer>();
            game.player.AddComponent<Collider2D>();
            game.projectileSpawn = Child("ProjectileSpawn", game.player);
            game.projectileSpawn.AddComponent<AudioSource>();
            var shoot = game.projectileSpawn.AddComponent<Shoot>();
            // Copies of this untagged prefab carry PlayerProjectile, which Status counts as shots.
            shoot.projectile = Prefab("PlayerProjectile", "Untagged");
            shoot.projectile.AddComponent<PlayerProjectile>();
            shoot.projectile.AddComponent<Rigidbody2D>();
            if (game.gameMode == 5)
            {
                // Only mode 5, the escort missions, gets an EscortedShip.
                game.escortShip = new GameObject("EscortedShip");
                game.escortShip.transform.position = new Vector3(334, 39, 6);
                game.escortShip.AddComponent<Escort>();
                game.escortShip.AddComponent<Collider2D>();
            }
        }

        var levelObject = new GameObject("Level");
        // The tests expect a copy of this wave to appear about one second into the level.
        var wave = new EnemyWaves { timeToStart = 1, wave = Engine.Prefab("Wave") };
        levelObject.AddComponent<LevelController>().enemyWaves = new[] { wave };
        var pausePanel = Child("PausePanel", levelObject);
        // The panel starts inactive, so Find misses it until the game shows it.
        pausePanel.SetActive(false);
        levelObject.AddComponent<PauseMenu>().pauseMenu = pausePanel;
    }

    //an object with the menu's buttons and the scene's music
    static GameObject Menu(string name, string scene)
    {
        var menu = new GameObject(name);
        menu.AddComponent<MenuBehaviour>();
        // The clip is named after the scene, for example MissionSelect, which is the name the
        // tests expect as the music there.
        menu.AddComponent<SetBGM>().bgm = new AudioClip { name = scene };
        return menu;
    }

    static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        // Parenting ties the child's active state, and its destruction or survival on a scene
        // load, to the root.
        child.transform.SetParent(parent.transform);
        return child;
    }

    static TextMeshProUGUI Text(string name, GameObject parent, string text)
    {
        var field = Child(name, parent).AddComponent<TextMeshProUGUI>();
        field.text = text;
        return field;
    }

    static GameObject Prefab(string name, string tag)
    {
        // Engine.Prefab keeps the object out of the scene, so Find cannot see it and no frame runs
        // it.
        var prefab = Engine.Prefab(name);
        prefab.tag = tag;
        prefab.AddComponent<Collider2D>();
        return prefab;
    }

    //private serialized fields, as the engine fills them from the scene
    static void Set(object target, string field, object value)
    {
        // The field name must match exactly: for an unknown name GetField returns null and
        // SetValue then throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
