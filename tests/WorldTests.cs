/*
 * These tests check the world around the prisoner. Clock-driven meals fade the trays in, serve
 * blinking spoons and then remove them. Nightfall ends the day by requesting scene 0. Inmates walk
 * their waypoints and chase a rat only on the side they watch. The two cameras resize with the
 * screen. Shortening TimeScript.totalTime brings the day's events within a few hundred frames.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WorldTests : Play
{
    [Fact]
    public void TraysServeABlinkingSpoonAtAMealAndTakeItAwayAfter()
    {
        // With a 20 s day the meal leaves at 0.3 × 20 = 6 s, which is 300 frames.
        Find("Clock").GetComponent<TimeScript>().totalTime = 20;
        var tray = Find("Tray1");
        Frames(60);
        Assert.True(tray.GetComponent<SpriteRenderer>().color.a > 0.95f);
        var spoons = GameObject.FindGameObjectsWithTag("Spoon");
        Assert.Equal(2, spoons.Length);
        Assert.True(spoons[0].transform.position == Find("Tray1SpoonPos").transform.position);
        // The spoon blinks, so its alpha changes within 5 frames.
        var alpha = spoons[0].GetComponent<SpriteRenderer>().color.a;
        Frames(5);
        Assert.NotEqual(alpha, spoons[0].GetComponent<SpriteRenderer>().color.a);
        // The first meal goes at 0.3 of the day, 6 s in.
        Frames(230);
        // Spoons are still there at 295 frames and gone at 305, around the 300-frame mark.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Spoon").Length);
        Frames(10);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Spoon"));
        Frames(60);
        Assert.True(tray.GetComponent<SpriteRenderer>().color.a < 0.05f);
    }

    [Fact]
    public void NightFallsAndTheDayEndsWithSceneZero()
    {
        // A 2 s day is 100 frames. At 50 frames the night overlay has reached alpha 0.25.
        Find("Clock").GetComponent<TimeScript>().totalTime = 2;
        var night = Find("Night").GetComponent<SpriteRenderer>();
        Frames(50);
        Assert.Equal(0.25f, night.color.a, 2);
        Assert.Null(SceneManager.requestedScene);
        // By frame 101 the day is over: scene 0 is requested and the prisoner has been removed.
        Frames(51);
        Assert.Equal(0, SceneManager.requestedScene);
        Assert.Null(Find("Prisoner"));
    }

    [Fact]
    public void InmatesWalkTheirWaypoints()
    {
        Frames(100);
        Assert.True(Find("Inmate1").transform.position == new Vector3(11.5f, 0.4f, 0));
        Assert.True(Find("Inmate2").transform.position == new Vector3(12.8f, 1, 0));
        Assert.True(Find("Inmate3").transform.position.y > -1);
        Frames(60);
        Assert.True(Find("Inmate1").transform.position.y > 0.6f);
        Assert.True(Find("Inmate2").transform.position.x < 12.6f);
    }

    // Each inmate looks one way at each end: InmateScript up at waypoint 0, InMateScript2 left at waypoint 0 and
    // right at waypoint 1 (reached 3.1 s in), InmateScript3 up on its way to waypoint 0.
    [Theory]
    [InlineData("Inmate1", 1, 0, 0.5f, true)]
    [InlineData("Inmate1", 1, 0, -0.5f, false)]
    [InlineData("Inmate2", 1, -0.2f, 0, true)]
    [InlineData("Inmate2", 1, 0.2f, 0, false)]
    [InlineData("Inmate2", 160, 0.2f, 0, true)]
    [InlineData("Inmate2", 160, -0.2f, 0, false)]
    [InlineData("Inmate3", 1, 0, 0.5f, true)]
    [InlineData("Inmate3", 1, 0, -0.5f, false)]
    public void AnInmateChasesARatCloseOnItsWatchingSideOnly(string name, int wait, float dx, float dy, bool chases)
    {
        var inmate = Find(name);
        Frames(wait);
        // The rat is placed at the given offset from wherever the inmate has walked to.
        Place(Rat, inmate.transform.position.x + dx, inmate.transform.position.y + dy);
        Frames(1);
        // The three inmates use different script types, so the state field is read dynamically and
        // compared by name.
        Assert.Equal(chases, ((dynamic)inmate.GetComponent<MonoBehaviour>()).state.ToString() == "chasing");
    }

    [Fact]
    public void CamerasFollowTheScreen()
    {
        Frames(1);
        // At 1024×768 the main camera's size is 768 / 200 = 3.84. The width camera keeps a
        // half-width of 3.2 units: 3.2 ÷ (1024/768) = 2.4.
        Assert.Equal(3.84f, Find("Main Camera").GetComponent<Camera>().orthographicSize, 3);
        Assert.Equal(2.4f, Find("Width Camera").GetComponent<Camera>().orthographicSize, 3);
        Screen.SetResolution(1280, 720, false);
        Frames(1);
        // Switching back without running a frame leaves the sizes computed for 1280×720: 720 / 200
        // = 3.6, and 3.2 ÷ (1280/720) = 1.8.
        Screen.SetResolution(1024, 768, false);
        Assert.Equal(3.6f, Find("Main Camera").GetComponent<Camera>().orthographicSize, 3);
        Assert.Equal(1.8f, Find("Width Camera").GetComponent<Camera>().orthographicSize, 3);
    }
}
