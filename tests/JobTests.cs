using UnityEngine;
using Xunit;

// One short test a job of ../shared/JOBS.md, through the example's scene and commands.
public class JobTests : Game
{
    static string Texture() { return Find("Car_Speed").GetComponent<Renderer>().material.mainTexture.name; }

    [Fact]
    public void AnimatedTextureStepsThroughFramesWithTime()
    {
        // The scene's first frame and the press make 2 frames; 6 more are 0.267 s, at 10 fps frame
        // 2 of 3; 3 more are 0.367 s, frame 3 wrapped to 0.
        Run("press Easy", "wait 0.2");
        Assert.Equal("speed_03", Texture());
        Run("wait 0.1");
        Assert.Equal("speed_01", Texture());
    }
}
