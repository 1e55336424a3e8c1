using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The first level, built as the example builds it, run through the frame loop.</summary>
public class Level1Tests
{
    static Level1 Build()
    {
        Host.Reset(1);
        UnityEngine.Random.InitState(3);
        return Scenes.BuildLevel1();
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            Host.Frame();
    }

    [Fact]
    public void HoldingRightMovesThePlayerAndTheCameraFollowsWithinItsLimits()
    {
        Level1 l = Build();
        Input.Set("Horizontal", 1);
        Frames(60);
        float x = l.player.transform.position.x;
        Assert.True(x > 4, "player x " + x);
        Assert.Equal(x, l.camera.transform.position.x, 3);
        Assert.True(l.camera.transform.position.x <= l.camera.maxXAndY.x);

        l.camera.maxXAndY.x = 2;
        Frames(1);
        Assert.Equal(2, l.camera.transform.position.x);
    }
}
