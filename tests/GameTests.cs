/*
 * Drives the game through Level.Command strings and checks the player's movement, bean eating,
 * super time, bug behaviour, the menu, help, pause and restart. It checks these against the status
 * text each command returns, against object positions, and against the lines printed to the
 * console. The constructor redirects standard output into a StringWriter, seeds the engine's
 * random generator with 1 and loads the level, so each test starts from the same scene and the
 * same random draws. BugPathScript's end point is also tested directly, with fixed positions.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so that the tests run one at a time: the engine stand-in's state is static, as Unity's is.
public class GameTests
{
    /// <summary>
    /// Receives every Console line, including the "sound: " lines that AudioSource.Mix prints at
    /// the end of each frame, so the tests can count sounds.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        System.Console.SetOut(output);
        UnityEngine.Random.InitState(1);
        Level.Load();
    }

    [Fact]
    public void BugGoesToThePlayerInLineAndNeverThereWhileItIsSuper()
    {
        BugPathScript bugPath = new GameObject("BugPath").AddComponent<BugPathScript>();
        // All three points lie on the row y -2.5, with the player at x 3 between the start at -0.5
        // and the expected end at 4.5.
        Vector3 start = new Vector3(-0.5f, -2.5f, 0f), nearest = new Vector3(4.5f, -2.5f, 0f), player = new Vector3(3.0f, -2.5f, 0f);

        Assert.Equal(nearest, bugPath.BugGetEndPoint(start, player, false));
        for (int i = 0; i < 20; ++i)
        {
            Assert.NotEqual(nearest, bugPath.BugGetEndPoint(start, player, true));
        }
        // A start at (0, 0, 0) is expected to come back unchanged.
        Assert.Equal(Vector3.zero, bugPath.BugGetEndPoint(Vector3.zero, player, false));
    }

    private static Vector3 PlayerPosition => Level.player.GetPosition();

    [Fact]
    public void PlayerMovesWithTheArrowKeysAndFacesWhereItGoes()
    {
        Level.Command("RightArrow 10");
        Assert.Equal(0.1f, PlayerPosition.x, 0.001f);
        Assert.Equal(0f, Level.player.transform.eulerAngles.z);
        // The Animator stores the value boxed, so this compares the boxed int 1 with the stored
        // object.
        Assert.Equal(1, Level.player.GetComponent<Animator>().parameters["run"]);
        Level.Command("UpArrow 10");
        // The same 0.6 per 10 steps upward, from y -6.5 to -5.9.
        Assert.Equal(-5.9f, PlayerPosition.y, 0.001f);
        // Facing is the z angle counted from +x toward +y: 0 is right, 90 up, 180 left and 270
        // down.
        Assert.Equal(90f, Level.player.transform.eulerAngles.z, 0.001f);
        Level.Command("LeftArrow");
        Assert.Equal(180f, Level.player.transform.eulerAngles.z, 0.001f);
        Level.Command("DownArrow");
        Assert.Equal(270f, Level.player.transform.eulerAngles.z, 0.001f);
        Level.Command("wait 1");
        Assert.Equal(0, Level.player.GetComponent<Animator>().parameters["run"]);
    }

    [Fact]
    public void EatingABeanRemovesItsTileAndPlaysTheBeanSound()
    {
        // The level loads with 141 beans (see the F2 test), and two of them are gone, which gives
        // 139 and matches the two Beans sound lines counted below.
        Assert.Contains("beans=139", Level.Command("RightArrow 10"));
        Assert.False(Level.beans.HasTile(new Vector3Int(0, -7, 0)));
        Assert.True(Level.beans.HasTile(new Vector3Int(1, -7, 0)));
        // Splitting on a text gives one more part than it has occurrences, hence the minus 1.
        Assert.Equal(2, output.ToString().Split("sound: Beans").Length - 1);
    }

    [Fact]
    public void SuperBeanMakesThePlayerSuperForEightSeconds()
    {
        // The part of the status before " beans" is expected to end with the player's state.
        Assert.EndsWith("super", Level.Command("RightArrow 109").Split(" beans")[0]);
        // Still super 390 steps later but not 20 steps after that, so super time ends between 390
        // and 410 steps, which brackets eight seconds of 400 frames at 0.02 s.
        Level.Command("wait 390");
        Assert.True(Level.player.IsSupper());
        Level.Command("wait 20");
        Assert.False(Level.player.IsSupper());
    }

    [Fact]
    public void BugsTurnTowardThePlayerInLineAndAwayWhileItIsSuper()
    {
        // The fourth bug starts at (-0.5, 3.5); the player, below at x -0.5, is in line with its neighbour (-0.5, 1.5).
        Level.Command("wait 10");
        Assert.Equal(-0.5f, Level.bugs[3].transform.position.x);
        // 0.4 down from 3.5 in 10 steps, that is 2 units a second toward the player.
        Assert.Equal(3.1f, Level.bugs[3].transform.position.y, 0.001f);

        // Reloading puts the bugs back at their start before the super case is checked.
        Level.Load();
        Level.player.EnterSupperTime();
        Level.Command("wait 10");
        Assert.True(Level.bugs[3].transform.position.y >= 3.5f);
    }

    [Fact]
    public void BugCatchesThePlayerUnlessItIsSuper()
    {
        Level.Command("UpArrow 130");
        // This compares through the overloaded == of the engine's Object, so a destroyed player
        // equals null.
        Assert.True(Level.player == null);
        string status = Level.Command("Escape");
        Assert.Contains("player=caught", status);
        Assert.Contains("shows=Notification text=YOU LOSE", status);
        Assert.Contains("shows= ", Level.Command("click Restart"));
        Assert.False(Level.player == null);

        Level.player.EnterSupperTime();
        // Four bugs at load, so a super player walking the same path is expected to leave fewer.
        Assert.DoesNotContain("bugs=4", Level.Command("UpArrow 130"));
        Assert.False(Level.player == null);
        Assert.Contains("sound: Bug", output.ToString());
    }

    [Fact]
    public void EatingTheLastBeanWins()
    {
        // Clears every cell from x -8 to 6 and y -7 to 7 except (0, -7), leaving one bean right of
        // the start. 12 steps take x to -0.5 + 0.72 = 0.22, which floors to cell 0.
        for (int x = -8; x <= 6; ++x)
        {
            for (int y = -7; y <= 7; ++y)
            {
                if (x != 0 || y != -7)
                {
                    Level.beans.SetTile(new Vector3Int(x, y, 0), null);
                }
            }
        }
        Assert.Contains("beans=0 bugs=4 shows=Notification text=YOU WIN", Level.Command("RightArrow 12"));
        Assert.Contains("sound: Notification", output.ToString());
    }

    [Fact]
    public void EscapeOpensAndClosesTheMenuAndNothingMovesWhileItIsOpen()
    {
        // Lets the bug move first, so that the comparison below shows it stands still while the
        // menu is open.
        Level.Command("wait 5");
        Vector3 bug = Level.bugs[3].transform.position;
        Assert.Contains("shows=Menu ", Level.Command("Escape"));
        Level.Command("RightArrow 10");
        // The player stays at its start (-0.5, -6.5) even with the arrow key held.
        Assert.Equal(new Vector3(-0.5f, -6.5f, 0f), PlayerPosition);
        Assert.Equal(bug, Level.bugs[3].transform.position);
        Assert.Contains("shows= text= pause=True continue=False timeScale=1", Level.Command("Escape"));
    }

    [Fact]
    public void F1OpensAndClosesHelpAndAnyKeyClosesIt()
    {
        Assert.Contains("shows=Help ", Level.Command("F1"));
        Assert.Contains("shows= ", Level.Command("F1"));
        Level.Command("F1");
        // Reopens help and then checks that a key other than F1 also closes it.
        Assert.Contains("shows= ", Level.Command("LeftArrow"));
    }

    [Fact]
    public void F3PausesAndF4ContinuesWithTheMenuButtonsTheOtherWayRound()
    {
        Assert.Contains("timeScale=0", Level.Command("F3"));
        Assert.Contains("shows=Menu text= pause=False continue=True", Level.Command("Escape"));
        // While paused, clicking Pause is expected to give a reply that starts with "no button".
        Assert.StartsWith("no button", Level.Command("click Pause"));
        Level.Command("Escape");
        Assert.Contains("timeScale=1", Level.Command("F4"));
        Assert.Contains("shows=Menu text= pause=True continue=False", Level.Command("Escape"));
    }

    [Fact]
    public void F2OrRestartLoadsTheLevelAnew()
    {
        Level.Command("RightArrow 20");
        Assert.Contains("player=(-0.50, -6.50, 0.00) beans=141 bugs=4", Level.Command("F2"));
        Level.Command("RightArrow 20");
        Level.Command("Escape");
        Assert.Contains("player=(-0.50, -6.50, 0.00) beans=140 bugs=4", Level.Command("click Restart"));
    }

    [Fact]
    public void ExitEndsTheGame()
    {
        // Main is given three command lines through the replaced standard input, and after click
        // Exit the test expects Application.hasQuit and only two lines starting with "t=".
        System.Console.SetIn(new StringReader("Escape\nclick Exit\nF1\n"));
        Level.Main();
        Assert.True(Application.hasQuit);
        Assert.Equal(2, output.ToString().Split('\n').Count(line => line.StartsWith("t=")));
    }

    [Fact]
    public void ContinueOrF4AfterPausingFromTheMenuLetsThePlayerMoveAgain()
    {
        Level.Command("Escape");
        Level.Command("click Pause");
        Level.Command("Escape");
        Level.Command("click Continue");
        Level.Command("RightArrow 10");
        // After Continue the player moves again, 0.6 in 10 steps from -0.5.
        Assert.Equal(0.1f, PlayerPosition.x, 0.001f);

        Level.Command("Escape");
        Level.Command("click Pause");
        Level.Command("F4");
        // F4 is expected to undo a pause made from the menu as well.
        Assert.Contains("timeScale=1", Level.Command("RightArrow 10"));
    }
}
