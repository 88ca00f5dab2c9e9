/*
 * Plays the game from text. Start clears the engine, registers Scenes.Build for scene loads,
 * creates the persistent _GameGlobal, requests Menu and steps one frame so that the load and the
 * first Start calls happen. Main hands each input line to Run until input ends or Engine.quit is
 * set. Run turns a command into input, a message, a collision or a kill, advances the engine and
 * answers with Status, which reads back whatever objects are active. A failing command comes back
 * as an error line and play continues.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: it does the engine's part and no more. It makes "_GameGlobal", loads "Menu", and
// plays the game from commands typed one a line, printing one status line after each.
public static class Program
{
    /// <summary>
    /// Key maps the first two names to the Horizontal axis and the last two to Vertical, with an
    /// even index giving -1 and an odd one +1.
    /// </summary>
    static readonly string[] arrows = { "Left", "Right", "Down", "Up" };

    public static void Main()
    {
        Start();
        Console.WriteLine(Status());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    public static void Start()
    {
        // Number and the "0.#" format in Status use the invariant culture, so "2.9" parses and
        // "465.6" prints with a dot on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        SceneManager.sceneLoaded += Scenes.Build;
        var global = new GameObject("_GameGlobal");
        global.AddComponent<GameGlobal>();
        global.AddComponent<AudioSource>();
        // LoadScene only records the name; this Step loads it at the end of the frame, which runs
        // Scenes.Build and then Start on the new objects.
        SceneManager.LoadScene("Menu");
        Engine.Step();
    }

    // Carries out one command; each but wait happens in one frame, which then runs.
    public static string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    return Status();
                case "wait":
                    // Runs round(seconds / 0.02) frames and skips the extra frame below: "wait 1"
                    // is 50 frames and "wait 2.9" is 145.
                    Engine.Run(Number(Arg(words, 1)));
                    return Status();
                case "press":
                case "release":
                    Key(words[0] == "press", Arg(words, 1));
                    break;
                case "click":
                    // A fourth word is truncated to an int, so "click Menu triggerMenuBehavior 1"
                    // sends a boxed 1; without a fourth word the argument is null.
                    Find(Arg(words, 1)).SendMessage(Arg(words, 2), words.Length > 3 ? (int)Number(words[3]) : null);
                    break;
                case "hit":
                    Hit(Arg(words, 1), words.Skip(2).ToList());
                    break;
                case "kill":
                    // The Enemy is deactivated before enemyDestroyed runs, so tag and name lookups
                    // no longer find it; only the word "exempt" makes the last argument true.
                    var enemy = GameObject.FindGameObjectWithTag("Enemy") ?? New("Enemy");
                    enemy.SetActive(false);
                    Find("_GameManager").GetComponent<GameManager>().enemyDestroyed(enemy.transform, enemy, Arg(words, 1, "") == "exempt");
                    break;
                default:
                    return "unknown command: " + words[0];
            }
            Engine.Step();
            return Status();
        }
        catch (Exception e)
        {
            // Engine.Call invokes by reflection, which wraps a thrown exception in
            // TargetInvocationException, so the inner message is what gets shown.
            return "error: " + (e.InnerException ?? e).Message;
        }
    }

    static void Key(bool press, string key)
    {
        int arrow = Array.IndexOf(arrows, key);
        if (arrow >= 0)
        {
            // For example, "press Left" sets Horizontal to 0 * 2 - 1 = -1 and "press Up" (index 3)
            // sets Vertical to +1; a release zeroes the whole axis even while the opposite arrow
            // is still held.
            Engine.SetAxis(arrow < 2 ? "Horizontal" : "Vertical", press ? arrow % 2 * 2 - 1 : 0);
        }
        else if (Enum.TryParse(key, out KeyCode code) && Enum.IsDefined(code))
        {
            // Numeric text parses as well, so IsDefined is what turns away "7", while "0" and "1"
            // still pass as Space and Escape.
            if (press) Engine.Press(code); else Engine.Release(code);
        }
        else
        {
            throw new ArgumentException("bad argument: " + key);
        }
    }

    // An object tagged TAG runs into the target: the first active one, else a new one.
    static void Hit(string tag, List<string> rest)
    {
        if (tag != "Enemy" && tag != "Boss" && tag != "Collectible")
        {
            throw new ArgumentException("bad argument: " + tag);
        }
        float? multiplier = null;
        // "hit Enemy 2" hits Player with multiplier 2; "hit Enemy 10 EscortedShip" hits
        // EscortedShip with multiplier 10.
        if (rest.Count > 0 && char.IsDigit(rest[0][0]))
        {
            multiplier = Number(rest[0]);
            rest.RemoveAt(0);
        }
        var target = Find(rest.Count > 0 ? rest[0] : "Player");
        // A reused object keeps any multiplier that an earlier hit set on it.
        var other = GameObject.FindGameObjectWithTag(tag) ?? New(tag);
        if (multiplier != null && tag == "Collectible")
        {
            other.GetComponent<Collectible>().multiplier = (int)multiplier;
        }
        else if (multiplier != null)
        {
            (other.GetComponent<EnemyProjectile>() ?? other.AddComponent<EnemyProjectile>()).multiplier = multiplier.Value;
        }
        Engine.Collide(other, target);
    }

    static GameObject New(string tag)
    {
        var other = new GameObject(tag) { tag = tag };
        other.AddComponent<Collider2D>();
        if (tag == "Collectible")
        {
            other.AddComponent<Collectible>();
        }
        return other;
    }

    public static string Status()
    {
        var game = GameObject.Find("_GameManager")?.GetComponent<GameManager>();
        var player = GameObject.Find("Player");
        var escort = GameObject.Find("EscortedShip")?.GetComponent<Escort>();
        var music = GameObject.Find("_GameGlobal").GetComponent<AudioSource>().clip;
        var parts = new (string, object)[]
        {
            ("level", game?.levelText.text), ("score", game?.scoreText.text), ("collected", game?.collectibleText.text),
            ("timer", game && game.timer ? game.timer.GetComponent<Timer>().uiText.text : null), ("pilot", game?.pilotName.text),
            ("ship", player ? player.transform.position.x.ToString("0.#") + "," + player.transform.position.y.ToString("0.#") : null),
            ("shots", player ? Engine.Objects.Count(o => o.GetComponent<PlayerProjectile>() != null) : null),
            ("escort", escort?.health), ("paused", GameObject.Find("Level") ? PauseMenu.gamePaused : null), ("music", music?.name),
        };
        // Null fields and empty text are left out, so on the menu the line is just "scene: Menu |
        // music: Menu".
        return "scene: " + SceneManager.GetActiveScene().name
            + string.Concat(parts.Where(p => p.Item2 != null && p.Item2 as string != "").Select(p => " | " + p.Item1 + ": " + p.Item2));
    }

    static string Arg(string[] words, int i, string fallback = null) =>
        words.Length > i ? words[i] : fallback ?? throw new ArgumentException("missing argument");

    static float Number(string word) =>
        float.TryParse(word, out var n) ? n : throw new ArgumentException("bad argument: " + word);

    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no object: " + name);
}
