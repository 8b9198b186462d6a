/*
 * Builds the intro objects by hand in the loaded Test scene, then steps frames and key presses
 * through Engine and Run and checks the alphas, the material name and the music.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Job 10: the intro's fades and the decor.
/// </summary>
public class DecorTests
{
    [Fact]
    public void OFadesTheCirclesAndTaggedSpritesInAndUOut()
    {
        Run.Load("Test");
        GameObject circles = new GameObject("IslandTriggersCircles");
        CanvasGroup group = circles.AddComponent<CanvasGroup>();
        GameObject sprite = new GameObject("Sprite");
        sprite.tag = "hideSprites";
        SpriteRenderer renderer = sprite.AddComponent<SpriteRenderer>();
        new GameObject("Intro").AddComponent<fadeOnControl>().IslandTriggersCircles = circles;
        // One frame is enough for both the circles and the tagged sprite to start hidden.
        Engine.Frame(Run.Frame);
        Assert.Equal(0f, group.alpha);
        Assert.Equal(0f, renderer.color.a);

        Engine.Press(KeyCode.O);
        // Half a second after O gives about half alpha, so the fade lasts about a second, and the
        // tagged sprite tracks the circles' value exactly.
        Run.Seconds(0.5f);
        Assert.InRange(group.alpha, 0.4f, 0.6f);
        Assert.Equal(group.alpha, renderer.color.a);
        Run.Seconds(0.6f);
        Assert.Equal(1f, group.alpha);
        Assert.Equal(1f, renderer.color.a);

        Engine.Press(KeyCode.U);
        Run.Seconds(1.1f);
        Assert.Equal(0f, group.alpha);
        Assert.Equal(0f, renderer.color.a);
    }

    [Fact]
    public void FlipMatLoadsTheTsuMaterialAndPlayMusicPlays()
    {
        Run.Load("Test");
        GameObject decor = new GameObject("Decor");
        decor.AddComponent<MeshRenderer>();
        decor.AddComponent<flipMat>();
        decor.AddComponent<AudioSource>();
        decor.AddComponent<playMusic>();
        // GetComponent<Renderer> gets the MeshRenderer, as the lookup matches derived types; one
        // frame lets flipMat set the tsu material and playMusic start the source.
        Engine.Frame(Run.Frame);
        Assert.Equal("tsu", decor.GetComponent<Renderer>().material.name);
        Assert.True(decor.GetComponent<AudioSource>().isPlaying);
    }
}
