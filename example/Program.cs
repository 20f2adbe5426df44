// The start: it does the engine's and the scene's part. It builds the level in code, wires the scripts as the
// scene would, and plays it from typed commands, one a line: "<KeyCode> [frames]", "wait <frames>", "click <button>".
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static class Level
{
    public const string Name = "Level";

    // The corridors, from y 7 down to y -7 and x -8 to 6: a bean on each '.', a super bean on each 'o'.
    private static readonly string[] Map =
    {
        "o.............o",
        ".    .   .    .",
        ". ........... .",
        ". .    .    . .",
        ". . ....... . .",
        "... .  .  . ...",
        ". . . ... . . .",
        ". . .     . . .",
        ". ........... .",
        ". .    .    . .",
        "...............",
        ".      .      .",
        "...............",
        ".      .      .",
        "o.............o",
    };

    public static PlayerScript player;
    public static Tilemap beans;
    public static List<BugScript> bugs;
    public static GameObject menu, help, notification;
    public static TextMeshProUGUI text;
    public static List<(string name, Button button)> buttons;

    /// <summary>
    /// Quit is checked before reading, so lines after Exit are never read; each line that is read
    /// gets one status line.
    /// </summary>
    public static void Main()
    {
        Load();
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    public static void Load()
    {
        // LoadScene here destroys every live object first, so each call rebuilds the level and
        // reassigns the static fields.
        SceneManager.scenes[Name] = Build;
        SceneManager.LoadScene(Name);
    }

    // Runs one typed command and gives the status line after it.
    public static string Command(string line)
    {
        // Runs of spaces count as one, and an empty line cannot be read. A count of zero or less
        // runs no frame but still reports.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        KeyCode key = KeyCode.None;
        // words.Length is tested before words[0] is read. Only exact KeyCode names pass, because
        // Enum.TryParse alone also accepts numbers and comma-separated lists.
        if (words.Length == 2 && words[0] == "click")
        {
            // Each button sits on its panel's object, so only a shown panel's button can be
            // clicked. Restart and Exit exist on two panels, and the first shown one in the list
            // is clicked.
            Button button = buttons.FirstOrDefault(b => b.name == words[1] && b.button.gameObject.activeSelf && b.button.interactable).button;
            if (button == null)
            {
                return "no button to click: " + words[1];
            }
            button.onClick.Invoke();
        }
        else if (words.Length == 0 || words.Length > 2 || (words.Length == 2 && !int.TryParse(words[1], out frames))
            || (words[0] != "wait" && !(Enum.GetNames<KeyCode>().Contains(words[0]) && Enum.TryParse(words[0], out key))))
        {
            return "cannot read: " + line;
        }
        for (int i = 0; i < frames; ++i)
        {
            // The key goes down on the first frame only and is held through the rest.
            Input.Hold(key, i == 0);
            Engine.Frame();
        }
        Input.Hold(KeyCode.None, false);

        string shows = string.Join(",", new[] { menu, help, notification }.Where(panel => panel.activeSelf).Select(panel => panel.name));
        MenuScript menuScript = menu.GetComponent<MenuScript>();
        // The overloaded == makes a destroyed player or bug compare equal to null.
        return $"t={Time.time:F2} player={(player == null ? "caught" : player.GetPosition() + (player.IsSupper() ? " super" : ""))}"
            + $" beans={beans.GetUsedTilesCount()} bugs={bugs.Count(bug => bug != null)} shows={shows} text={text.text}"
            + $" pause={menuScript.ButtonPause.interactable} continue={menuScript.ButtonContinue.interactable} timeScale={Time.timeScale}";
    }

    private static GameObject Make(string name, float x, float y)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject;
    }

    // The scene: each object with its components and public fields set, the rule first so that it sets the time
    // scale before the others move.
    private static void Build()
    {
        GameRuleScript rule = Make("GameRule", 0, 0).AddComponent<GameRuleScript>();
        BugPathScript bugPath = Make("BugPath", 0, 0).AddComponent<BugPathScript>();

        GameObject tilemapObj = Make("Beans", -0.5f, 0.5f);
        beans = tilemapObj.AddComponent<Tilemap>();
        tilemapObj.AddComponent<AudioSource>();
        // From (-0.5, 0.5), 11 plus the player's 0.5 reaches past the farthest cell centre, such
        // as (-7.5, -6.5) at about 9.9 away, so the beans always touch the player.
        tilemapObj.AddComponent<Collider2D>().radius = 11.0f;
        Tile bean = new Tile { sprite = new Sprite { name = "Map_2" } };
        Tile supperBean = new Tile { sprite = new Sprite { name = "Map_3" } };
        for (int row = 0; row < Map.Length; ++row)
        {
            for (int column = 0; column < Map[row].Length; ++column)
            {
                if (Map[row][column] != ' ')
                {
                    // Row 0 is y 7 and column 0 is x -8, so the corner 'o's run from cell (-8, 7)
                    // to cell (6, -7).
                    beans.SetTile(new Vector3Int(column - 8, 7 - row, 0), Map[row][column] == 'o' ? supperBean : bean);
                }
            }
        }
        rule.bean = tilemapObj.AddComponent<BeanScript>();
        rule.bean.gameRule = rule;

        GameObject playerObj = Make("Player", -0.5f, -6.5f);
        playerObj.tag = "Player";
        playerObj.AddComponent<Rigidbody2D>();
        playerObj.AddComponent<Animator>();
        playerObj.AddComponent<Collider2D>();
        rule.player = player = playerObj.AddComponent<PlayerScript>();

        bugs = new List<BugScript>();
        foreach ((float x, float y) in new[] { (-1.5f, 1.5f), (-0.5f, 1.5f), (0.5f, 1.5f), (-0.5f, 3.5f) })
        {
            GameObject bugObj = Make("Bug", x, y);
            bugObj.AddComponent<Rigidbody2D>();
            bugObj.AddComponent<AudioSource>().clip = new AudioClip { name = "Bug" };
            bugObj.AddComponent<Collider2D>();
            BugScript bug = bugObj.AddComponent<BugScript>();
            bug.gameRule = rule;
            bug.bugPathScript = bugPath;
            bugs.Add(bug);
        }

        rule.notificationObj = notification = Make("Notification", 0, 0);
        text = notification.AddComponent<TextMeshProUGUI>();
        notification.AddComponent<AudioSource>();
        rule.notification = notification.AddComponent<NotificationScript>();
        rule.notification.textComponent = text;

        rule.MenuObj = menu = Make("Menu", 0, 0);
        MenuScript menuScript = menu.AddComponent<MenuScript>();
        menuScript.gameRuleScript = rule;
        buttons = new List<(string, Button)>();
        // Pause and Continue must stay first, because the lines after the loop take them by index.
        foreach ((GameObject panel, string name, Action onClick) in new (GameObject, string, Action)[] {
            (menu, "Pause", rule.GamePause), (menu, "Continue", rule.GameContinue), (menu, "Restart", rule.GameRestart),
            (menu, "Exit", rule.GameExit), (notification, "Restart", rule.GameRestart), (notification, "Exit", rule.GameExit) })
        {
            Button button = panel.AddComponent<Button>();
            button.onClick.AddListener(onClick);
            buttons.Add((name, button));
        }
        menuScript.ButtonPause = buttons[0].button;
        menuScript.ButtonContinue = buttons[1].button;
        menu.SetActive(false);

        rule.HelpObj = help = Make("Help", 0, 0);
        help.SetActive(false);
    }
}
