/*
 * These tests check the prisoner's own play: walking and sprite flipping, handing control to the
 * rat by bumping it, taking spoons, the dig minigame and the exit to scene 1. The digging tests
 * rely on Play.LaySpoons, which waits for the first meal before moving spoons onto the path. They
 * also rely on Play.Dig, which makes a fresh UpArrow press and then presses Space, either inside
 * the attack band or at once. Spoon counts and wear are read from the prisoner's MinningScript.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PrisonerTests : Play
{
    [Fact]
    public void ArrowsMoveThePrisonerAndFlipItsSprite()
    {
        // At speed 1 and 0.02 s a frame, 10 frames moves the prisoner 0.2. Five frames left at -1
        // brings it back to 0.1.
        Frames(10, KeyCode.RightArrow);
        Assert.Equal(0.2f, Prisoner.transform.position.x, 3);
        Assert.False(Prisoner.GetComponent<SpriteRenderer>().flipX);
        Frames(5, KeyCode.LeftArrow);
        Assert.Equal(0.1f, Prisoner.transform.position.x, 3);
        Assert.Equal(-1f, Prisoner.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(Prisoner.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void BumpingTheRatSwapsControlAndItsSpoonsGoToThePrisoner()
    {
        // The bump locks the prisoner and unlocks the rat, and the music moves to the rat's
        // AudioSource.
        Frames(40, KeyCode.UpArrow);
        Frames(30, KeyCode.LeftArrow);
        Assert.False(Rat.GetComponent<PlayerControl2D>().locked);
        Assert.True(Prisoner.GetComponent<PlayerControl2D>().locked);
        Assert.False(Prisoner.GetComponent<AudioSource>().isPlaying);
        Assert.True(Rat.GetComponent<AudioSource>().isPlaying);
        Frames(100);
        Assert.True(Prisoner.transform.position == new Vector3(0, 0.5f, 0));

        // After the rat walks left, only one object tagged Spoon is left in the scene.
        Frames(20, KeyCode.LeftArrow);
        Assert.Single(GameObject.FindGameObjectsWithTag("Spoon"));
        // The rat waits outside until the guard's round at the cell is over and it walks away.
        Frames(330);
        Frames(50, KeyCode.RightArrow);
        Assert.True(Rat.transform.rotation * Vector3.right == Vector3.left);
        Frames(40, KeyCode.DownArrow);
        // Walking the rat back down to the prisoner returns control to it.
        Assert.False(Prisoner.GetComponent<PlayerControl2D>().locked);
        Assert.True(Rat.GetComponent<PlayerControl2D>().locked);
        // The prisoner's counter now shows the spoon the rat picked up.
        Assert.Equal("1x", Find("SpoonText").GetComponent<Text>().text);
        // The rat waited out the round, so the guard never switched to chasing.
        Assert.Equal(GuardControler2D.States.guarding, Guard.state);
    }

    [Fact]
    public void WalkingOntoASpoonTakesIt()
    {
        LaySpoons(1);
        Frames(30, KeyCode.UpArrow);
        Assert.Equal(1, Mining.spoons);
        Assert.Equal("1x", Find("SpoonText").GetComponent<Text>().text);
        // The second meal spoon was not laid on the path, so it stays in the scene.
        Assert.Single(GameObject.FindGameObjectsWithTag("Spoon"));
    }

    [Fact]
    public void SpaceInsideTheBandDigsThroughTheBlockInReach()
    {
        LaySpoons(1);
        // The UpArrow prompt appears only once the prisoner stands below a block.
        Assert.Null(Find("UpArrow"));
        Frames(60, KeyCode.UpArrow);
        Assert.NotNull(Find("UpArrow"));
        var block = GameObject.FindGameObjectsWithTag("break")[0];
        Dig(hit: true);
        Assert.Contains("HIT", printed.ToString());
        Assert.Null(block.GetComponent<BoxCollider2D>());
        // A hit removes the block's collider, fades the block to alpha 0.3 and takes one use off
        // the spoon: 5 becomes 4.
        Assert.Equal(0.3f, block.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(4, Mining.currentSpoonDuration);
        Assert.Null(Find("AttackBar"));
    }

    [Fact]
    public void AMissLeavesTheBlockAndFiveDigsWearASpoonOut()
    {
        LaySpoons(2);
        Frames(60, KeyCode.UpArrow);
        var block = GameObject.FindGameObjectsWithTag("break")[0];
        // Each dig wears the spoon whether it hits or misses. After four digs the count is still
        // 2.
        for (var dig = 0; dig < 4; dig++) Dig(hit: false);
        Assert.Equal(2, Mining.spoons);
        // The fifth miss wears out the first spoon, so the count drops to 1 and the next spoon
        // starts fresh at 5.
        Dig(hit: false);
        Assert.DoesNotContain("HIT", printed.ToString());
        Assert.Contains("MISS", printed.ToString());
        Assert.NotNull(block.GetComponent<BoxCollider2D>());
        Assert.Equal(1, Mining.spoons);
        Assert.Equal(5, Mining.currentSpoonDuration);
        Assert.Equal("1x", Find("SpoonText").GetComponent<Text>().text);
    }

    [Fact]
    public void ThePrisonerReachingWingameAsksForSceneOne()
    {
        LaySpoons(1);
        Frames(60, KeyCode.UpArrow);
        // Two hits clear the way up. The 20 frames of UpArrow that follow reach Wingame, which
        // requests scene 1.
        Dig(hit: true);
        Frames(10, KeyCode.UpArrow);
        Dig(hit: true);
        Assert.Null(SceneManager.requestedScene);
        Frames(20, KeyCode.UpArrow);
        Assert.Equal(1, SceneManager.requestedScene);
    }
}
