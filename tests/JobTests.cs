/*
 * One test for each job that the start lets a player do, in the order of the README's list.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test, so the Play constructor starts the game afresh every
/// time and `started` holds only what that start printed.
/// </summary>
public class JobTests : Play
{
    /// <summary>
    /// The value that fills each channel's list at the start, channel n at index n - 1; channel 2's
    /// 13 is the filler that the later tests expect around a collected slice.
    /// </summary>
    static readonly float[] fillers = { 7, 13, 17, 11, 6, 7 };

    [Fact]
    public void StartSendsTheSixFillerListsAndTheRestingPitchWithTheMachineStill()
    {
        for (int channel = 1; channel <= 6; channel++)
        {
            // List reads only the last "channelN" line, so if the start printed a list more than
            // once, the newest one is checked.
            var list = List(started, "channel" + channel);
            Assert.Equal(130, list.Length);
            Assert.All(list, value => Assert.Equal(fillers[channel - 1], value));
        }
        Assert.Contains("playerSpeed: 0.75", started);
        // DoesNotContain(true) also passes when no Spin exists below these objects.
        Assert.DoesNotContain(true, Spins("PipeOrgans").Concat(Spins("mainPlatform")));
    }

    [Fact]
    public void RollingRaisesThePitchUpToTwoAndTheBrakeStopsTheBall()
    {
        // Every playerSpeed line printed during the one-second hold is parsed with the invariant
        // culture, so "0.75" reads the same on any machine locale.
        var pitches = Lines(Do("hold UpArrow 1"), "playerSpeed").Select(pitch => float.Parse(pitch, CultureInfo.InvariantCulture)).ToArray();
        var body = Find("Player").GetComponent<Rigidbody>();
        Assert.True(Find("Player").position.z > 5);
        // About 9.5 is the top speed; the extra 0.7 allows for the last frame's push.
        Assert.InRange(body.velocity.magnitude, 9.5f, 9.5f + 0.7f);
        Assert.Equal(2, pitches.Max());
        // OrderBy is stable, so the sorted copy equals the original only if the pitch never fell
        // during the hold.
        Assert.Equal(pitches.OrderBy(p => p), pitches);

        Do("hold LeftControl 2");
        Assert.Equal(Vector3.zero, body.velocity);

        // A diagonal is no stronger than a straight push.
        Do("hold W+D 0.1");
        var diagonal = body.velocity.magnitude;
        // Braking first means the straight push starts from rest, as the diagonal one did after
        // the brake above.
        Do("hold LeftControl 2", "hold A 0.1");
        // The precision of 3 compares both speeds rounded to three decimal places.
        Assert.Equal(body.velocity.magnitude, diagonal, 3);
    }

    [Fact]
    public void SpaceJumpsFromTheGroundOnly()
    {
        // Space is held across several frames, yet only one jump message may be printed.
        Assert.Single(Lines(Do("hold Space 0.1"), "unityJumpBang"));
        Do("wait 0.2");
        Assert.True(Find("Player").position.y > 1.5f);
        // While the ball is in the air, a new press prints nothing.
        Assert.Empty(Lines(Do("hold Space 0.02"), "unityJumpBang"));
        Do("wait 2");
        // 0.5 is the height the ball starts at (see the reset test), so the ball has landed and
        // rests on the ground.
        Assert.Equal(0.5f, Find("Player").position.y, 3);
    }

    [Fact]
    public void ShiftRPutsTheBallBackAtItsStart()
    {
        // The ball is moved first so that the reset has something to undo.
        Do("hold UpArrow 0.5", "hold LeftShift+R 0.02");
        Near(new Vector3(0, 0.5f, 0), Find("Player").position);
    }

    [Fact]
    public void TheCameraFollowsTheBallLookingAhead()
    {
        Do("hold RightArrow 0.5");
        Vector3 ball = Find("Player").position, camera = Find("Main Camera").position;
        // The camera keeps an offset of 10 up and 15 back from the ball.
        Near(new Vector3(0, 10, -15), camera - ball);
        // The camera aims at a point 1 below the ball and 4.5 ahead of it on z; the normalized
        // direction to that point must match the camera's forward axis.
        var ahead = ball + new Vector3(0, -1, 4.5f) - camera;
        ahead.Normalize();
        Near(ahead, Find("Main Camera").rotation * Vector3.forward);
    }

    [Fact]
    public void AnObstacleCarriesTheBallUntilShortlyAfterTheContactEnds()
    {
        var ball = Find("Player");
        Do("touch Obstacle");
        // A touch makes the ball a child of the obstacle, so its world position follows the
        // obstacle's turning.
        Assert.Equal("Obstacle", ball.parent.name);
        var before = ball.position;
        Do("wait 0.5");
        Assert.True((ball.position - before).magnitude > 1);
        // The precision of 1 rounds both sides to one decimal place, so the ball stays about 4
        // from the obstacle's centre while it is carried.
        Assert.Equal(4, (ball.position - Find("Obstacle").position).magnitude, 1);

        // The second touch comes 0.4 s after the first contact ends, and the ball is still carried
        // 1 s after that first end; a new touch starts the wait over.
        Do("untouch Obstacle", "wait 0.4", "touch Obstacle", "wait 0.6");
        Assert.Equal("Obstacle", ball.parent.name);
        Do("untouch Obstacle", "wait 0.7");
        // The ball is still carried 0.7 s after the contact ends and is let go by 0.8 s.
        Assert.NotNull(ball.parent);
        Do("wait 0.1");
        Assert.Null(ball.parent);
    }

    [Fact]
    public void CollectingAPieceMovesItToItsGhostAndAddsItsSlice()
    {
        // The ghost's pose is read before collecting, because the ghost is gone afterwards.
        var ghost = Find("Ghost3");
        Vector3 ghostPosition = ghost.position, ghostAngles = ghost.rotation.eulerAngles;
        var printed = Do("enter Note3");
        Near(ghostPosition, Find("Note3").position);
        Near(ghostAngles, Find("Note3").rotation.eulerAngles);
        Assert.False(GameObject.Find("Ghost3"));
        var list = List(printed, "channel2");
        // Each piece owns five places per list, piece n from index 5 × (n − 1); Note3's slice is
        // at 10 to 14, and every other place keeps channel 2's filler 13.
        Assert.Equal(new float[] { 1, 1, 3, 3, 1 }, list.Skip(10).Take(5));
        Assert.All(list.Take(10).Concat(list.Skip(15)), value => Assert.Equal(13, value));
        Assert.Equal(new float[] { 6, 6, 1, 1, 6 }, List(printed, "channel5").Skip(10).Take(5));

        list = List(Do("enter Note1"), "channel2");
        // After Note1 is collected, indices 0 to 4 hold its slice, 5 to 9 keep the filler and
        // Note3's slice stays at 10 to 14.
        Assert.Equal(new float[] { 1, 13, 2, 2, 1, 13, 13, 13, 13, 13, 1, 1, 3, 3, 1 }, list.Take(15));

        // Touching a collected piece again, its ghost gone, sends the lists again.
        Assert.Equal(list, List(Do("exit Note1", "enter Note1"), "channel2"));
    }

    [Fact]
    public void ReachingThePlatformRunsTheMachineAndLeavingStopsIt()
    {
        var printed = Do("enter mainPlatform", "wait 0.7");
        // Each of the six channel lists is sent exactly once within 0.7 s of reaching the
        // platform.
        Assert.Equal(6, Enumerable.Range(1, 6).Count(channel => Lines(printed, "channel" + channel).Length == 1));
        Assert.Single(Lines(printed, "unityMusicBang"));
        // Lines matches only lines that begin with "bang: ", so the unityMusicBang line is not
        // counted here.
        Assert.Empty(Lines(printed, "bang"));
        Assert.Single(Lines(Do("wait 0.06"), "bang"));
        Do("wait 0.44");
        Assert.DoesNotContain(true, Spins("mainPlatform"));

        // At 1.3 s on the platform, no pitch is printed.
        Assert.DoesNotContain("playerSpeed", Do("wait 0.1"));
        Assert.DoesNotContain(false, Spins("Outer").Concat(Spins("Inner")).Concat(Spins("NoteCircleParent")));
        Assert.True(Find("NoteCircle1").GetChild(0).gameObject.activeSelf);
        Near(new Vector3(9.83f, 10.08f, 5.49f), Find("Main Camera").position);
        // The organs start one per second: bronze first, then silver, then gold.
        Assert.Equal("bronze", Organs());
        Do("wait 1");
        Assert.Equal("bronze silver", Organs());
        Do("wait 1");
        Assert.Equal("bronze silver gold", Organs());

        // The outer gears still turn 1.2 s after leaving and have stopped by 1.3 s.
        Do("exit mainPlatform", "wait 1.2");
        Assert.DoesNotContain(false, Spins("Outer"));
        Do("wait 0.1");
        Assert.DoesNotContain(true, Spins("Outer").Concat(Spins("Inner")).Concat(Spins("NoteCircleParent")));
        Assert.False(Find("NoteCircle1").GetChild(0).gameObject.activeSelf);
        // The organs stop in the reverse order, one per second.
        Assert.Equal("bronze silver", Organs());
        Do("wait 1");
        Assert.Equal("bronze", Organs());
        Do("wait 1");
        Assert.Equal("", Organs());
    }

    /// <summary>
    /// The organs whose gears spin.
    /// </summary>
    static string Organs() => string.Join(" ", new[] { "bronze", "silver", "gold" }.Where(metal => Spins("PipeOrgan(" + metal + ")").All(on => on)));

    [Fact]
    public void SpinsTurnNotesStretchAndGhostsAreTinted()
    {
        var turned = Find("Obstacle").rotation.eulerAngles.y;
        Do("wait 0.2");
        // A turn of 10 degrees in 0.2 s is 50 degrees a second about y.
        Assert.Equal(turned + 10, Find("Obstacle").rotation.eulerAngles.y, 2);
        // A tilt of its own is kept while it turns.
        Find("Obstacle").localRotation = Quaternion.Euler(30, 0, 20);
        Do("wait 0.2");
        Assert.Equal(30, Find("Obstacle").rotation.eulerAngles.x, 2);
        Assert.Equal(20, Find("Obstacle").rotation.eulerAngles.z, 2);

        // MeshRenderer keeps a single material instance, so this reference sees the changes that
        // come later.
        var material = Find("Note1").GetComponent<MeshRenderer>().material;
        Do("wait 4.7");
        // At about 5.1 s the stretch is near 6; by 5.6 s it has fallen to between 5.4 and 5.8.
        Assert.InRange(material.mainTextureScale.x, 5.8f, 6);
        Do("wait 0.5");
        Assert.InRange(material.mainTextureScale.x, 5.4f, 5.8f);
        Assert.Equal(new Color(1, 1, 1, 25 / 255f), Find("Ghost1").GetComponent<MeshRenderer>().material.color);
    }

    [Fact]
    public void TheCameraSwitchShowsTheNextViewAndWrapsRound()
    {
        var text = Find("CameraName").GetComponent<Text>();
        Assert.Equal("Follow view", text.text);
        Do("button CameraSwitch NextCamera");
        Assert.Equal("Overview", text.text);
        Assert.False(Find("CameraSwitch").GetChild(0).gameObject.activeSelf);
        Assert.True(Find("CameraSwitch").GetChild(1).gameObject.activeSelf);
        Do("button CameraSwitch NextCamera");
        Assert.Equal("Follow view", text.text);
        Assert.False(Find("CameraSwitch").GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void TheMenuAndLevelResetLoadTheSceneAfresh()
    {
        Assert.Equal("EventSystem(Clone)", Object.FindObjectOfType<EventSystem>().name);
        var pauseMenu = Find("Menu(Clone)").GetChild(0).gameObject;
        // Time is stopped as in a pause; loading the scene must set the time scale back to 1.
        Time.timeScale = 0;
        // Note3 is collected first, so the reload's effect shows: channel 2 is all filler again
        // and Ghost3 is back.
        Do("enter Note3");
        var printed = Do("button \"Menu(Clone)\" SceneLoad Main");
        Assert.Equal(1, Time.timeScale);
        Assert.False(pauseMenu.activeSelf);
        Assert.All(List(printed, "channel2"), value => Assert.Equal(13, value));
        Assert.NotNull(GameObject.Find("Ghost3"));
        Assert.Contains("OpenURL https://example.org", Do("button \"Menu(Clone)\" LoadURL https://example.org"));

        Do("enter Note3");
        printed = Do("click LevelReset");
        Assert.All(List(printed, "channel2"), value => Assert.Equal(13, value));
        // LevelReset also returns Note3 to its place at z = 16.
        Near(new Vector3(0, 0.5f, 16), Find("Note3").position);
    }

    [Fact]
    public void PSendsTheTestList()
    {
        var printed = Do("hold P 0.02");
        Assert.Contains("unityList: 1 2 3 4 5 6", printed);
        Assert.Contains("Sending list to PD", printed);
    }

    [Fact]
    public void AClickOnTheGroundPlacesTheTargetAboveIt()
    {
        // The screen centre (400, 300) casts straight along the camera's forward axis, and the
        // target sits 1.5 above the ground point it hits.
        Do("click 400 300");
        Near(new Vector3(0, 1.5f, 3.61f), Find("Target").position);
        // The second click, on the top row of the 800 x 600 screen, leaves the target where the
        // first click put it.
        Do("click 400 599");
        Near(new Vector3(0, 1.5f, 3.61f), Find("Target").position);
    }
}
