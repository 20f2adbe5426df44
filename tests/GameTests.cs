using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

// One class, so that the tests run one at a time: the engine stand-in's state is static, as Unity's is.
public class GameTests
{
    private readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        System.Console.SetOut(output);
        UnityEngine.Random.InitState(1);
    }

    [Fact]
    public void BugGoesToThePlayerInLineAndNeverThereWhileItIsSuper()
    {
        BugPathScript bugPath = new GameObject("BugPath").AddComponent<BugPathScript>();
        Vector3 start = new Vector3(-0.5f, -2.5f, 0f), nearest = new Vector3(4.5f, -2.5f, 0f), player = new Vector3(3.0f, -2.5f, 0f);

        Assert.Equal(nearest, bugPath.BugGetEndPoint(start, player, false));
        for (int i = 0; i < 20; ++i)
        {
            Assert.NotEqual(nearest, bugPath.BugGetEndPoint(start, player, true));
        }
        Assert.Equal(Vector3.zero, bugPath.BugGetEndPoint(Vector3.zero, player, false));
    }
}
