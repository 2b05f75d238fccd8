/*
 * These tests play the prison scene by holding keys for set numbers of frames, then check how the
 * guard's round at the cell turns out. A bed pushed off its spot, or a prisoner outside the room,
 * ends with the guard beating the player and a reload of scene 0. A quiet round leaves the cell
 * door shut and prints nothing. Further tests check that the pushed bed stops and that the guard
 * chases only a rat ahead of it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GuardTests : Play
{
    // The guard reaches the prisoner's cell 4 s in and makes its round there until 10 s.
    [Fact]
    public void TheGuardFindingTheBedOffItsSpotOpensTheCellAndTheSceneReloads()
    {
        // These are the keys that push the bed off BedSpot in the bed test below. The 200 idle
        // frames then carry play past the guard's arrival 4 s in.
        Frames(25, KeyCode.RightArrow);
        Frames(30, KeyCode.UpArrow);
        Frames(200);
        Assert.Contains("bed not in place", printed.ToString());
        Assert.Equal(GuardControler2D.States.actuallyBeatPlayer, Guard.state);
        // An open cell has its door at CellEnd. A quiet round leaves it at CellBeg.
        Assert.True(Find("CellDoor").transform.position == Find("CellEnd").transform.position);
        Assert.True(Find("BlackScreen").GetComponent<SpriteRenderer>().color.a > 0.9f);
        Assert.Null(Find("Canvas"));
        // The reload comes only after the beating: no scene is requested yet, and scene 0 is
        // requested 150 frames later.
        Assert.Null(SceneManager.requestedScene);
        Frames(150);
        Assert.Equal(0, SceneManager.requestedScene);
    }

    [Fact]
    public void ARoundPassesWithThePrisonerInAndTheBedInPlace()
    {
        // At 0.02 s a frame (the prisoner moves 0.1 at speed 1 in 5 frames), 520 frames is 10.4 s,
        // just past the round's end.
        Frames(520);
        Assert.Equal(GuardControler2D.States.guarding, Guard.state);
        Assert.True(Guard.transform.position.x > 0);
        Assert.True(Find("CellDoor").transform.position == Find("CellBeg").transform.position);
        // An empty console means neither check printed a failure.
        Assert.Equal("", printed.ToString());
    }

    [Fact]
    public void ARoundFailsWithThePrisonerOutOfTheRoom()
    {
        // At x = -1 the prisoner is outside the room. The 210 frames (4.2 s) reach the round.
        Place(Prisoner, -1, 0.5f);
        Frames(210);
        Assert.Contains("player not in the room", printed.ToString());
        // The bed was never pushed, so only the room check fails.
        Assert.DoesNotContain("bed not in place", printed.ToString());
        Assert.Equal(GuardControler2D.States.actuallyBeatPlayer, Guard.state);
    }

    [Fact]
    public void ThePushedBedStopsWhenThePrisonerStopsTouchingIt()
    {
        var bed = Find("Bed");
        Frames(25, KeyCode.RightArrow);
        Frames(30, KeyCode.UpArrow);
        Assert.Equal(1.34f, bed.transform.position.y, 2);
        Assert.False(Find("BedSpot").GetComponent<BedTrigger>().bedInPlace);
        // One more frame without keys ends contact, and the bed must then hold still for 20
        // frames.
        Frames(1);
        var stopped = bed.transform.position;
        Frames(20);
        Assert.True(bed.transform.position == stopped);
        Assert.True(bed.GetComponent<Rigidbody2D>().velocity == Vector2.zero);
    }

    [Fact]
    public void TheGuardChasesARatItFacesAndTheRatTouchingItGoesBackToThePrisoner()
    {
        // This is the same walk that swaps control to the rat in the prisoner tests.
        Frames(40, KeyCode.UpArrow);
        Frames(30, KeyCode.LeftArrow);
        Assert.False(Rat.GetComponent<PlayerControl2D>().locked);
        // The guard walks left along the corridor: a rat behind it goes unseen, one ahead of it is chased.
        Place(Rat, Guard.transform.position.x + 0.4f, -0.15f);
        Frames(5);
        Assert.Equal(GuardControler2D.States.guarding, Guard.state);
        Place(Rat, Guard.transform.position.x - 0.4f, -0.15f);
        Frames(1);
        Assert.Equal(GuardControler2D.States.chasing, Guard.state);
        // The chase lasts 40 frames. When the rat touches the guard, control and the playing
        // AudioSource go back to the prisoner.
        Frames(40);
        Assert.True(Rat.GetComponent<PlayerControl2D>().locked);
        Assert.False(Prisoner.GetComponent<PlayerControl2D>().locked);
        Assert.True(Prisoner.GetComponent<AudioSource>().isPlaying);
        Assert.False(Rat.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void DuringARoundTheGuardSeesARatJustAboveIt()
    {
        // 250 frames is 5 s, inside the round from 4 s to 10 s.
        Frames(250);
        Place(Rat, 0.3f, 0.3f);
        Frames(1);
        Assert.Contains("looking at rat front", printed.ToString());
        Assert.Equal(GuardControler2D.States.chasing, Guard.state);
    }
}
