/*
 * Tests of the rules that the jobs rest on: the slices that NoteManager joins, the pitch and the
 * brake, the machine's last state after a quick enter and exit, and the player's harmless mistakes.
 */
using UnityEngine;
using Xunit;

public class RuleTests : Play
{
    [Fact]
    public void TheLastPieceTakesTheLastSliceOfEverySongList()
    {
        // Note26 is the last piece; its slice starts at 5 × (26 − 1) = 125 and fills the 130-value
        // list to its end.
        var printed = Do("enter Note26");
        var expected = new float[][] { new float[] { 7, 7, 7, 7, 7 }, new float[] { 12, 12, 8, 8, 3 }, new float[] { 11, 10, 10, 11, 11 }, new float[] { 10, 10, 10, 11, 11 }, new float[] { 5, 6, 6, 1, 1 }, new float[] { 6, 7, 7, 1, 1 } };
        for (int channel = 1; channel <= 6; channel++)
        {
            var list = List(printed, "channel" + channel);
            Assert.Equal(130, list.Length);
            Assert.Equal(expected[channel - 1], list[125..]);
            // Every place before the slice keeps the value it had at the start.
            Assert.Equal(List(started, "channel" + channel)[..125], list[..125]);
        }
    }

    [Fact]
    public void ThePitchFollowsTheSpeedAndTheBrakeTakesAThirtiethAboveOne()
    {
        var body = Find("Player").GetComponent<Rigidbody>();
        // At the speed 4.75, half of the top speed 9.5, the pitch is 1.375, halfway between the
        // resting 0.75 and the top 2.
        body.velocity = new Vector3(0, 0, 4.75f);
        Assert.Contains("playerSpeed: 1.375", Do("wait 0.02"));

        body.velocity = new Vector3(6, 0, -6);
        Do("hold LeftControl 0.02");
        // Six less a thirtieth of six is 5.8 on each moving axis.
        Near(new Vector3(5.8f, 0, -5.8f), body.velocity);
        body.velocity = new Vector3(1, 0, -0.5f);
        Do("hold LeftControl 0.02");
        // A ball as slow as this one, at about 1.12, is stopped outright.
        Assert.Equal(Vector3.zero, body.velocity);
    }

    [Fact]
    public void AQuickEnterAndExitLeavesTheMachineStill()
    {
        // The ball enters and leaves the platform before any frame runs between the two.
        Do("enter mainPlatform", "exit mainPlatform", "wait 1.5");
        Assert.False(GameObject.Find("mainPlatform").GetComponent<ActivateMachine>().MachineIsActive);
        Assert.DoesNotContain(true, Spins("mainPlatform"));
        Assert.False(Find("NoteCircle2").GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void MistakesAreSaidAndTheGameGoesOn()
    {
        Assert.Contains("unknown command: fly", Do("fly away"));
        Assert.Contains("no object named Nobody", Do("show Nobody"));
        Do("enter Note3");
        // A scene that fails to load changes nothing: Note3 stays collected and P still sends its
        // list.
        Assert.Contains("Scene 'Nowhere' couldn't be loaded", Do("button \"Menu(Clone)\" SceneLoad Nowhere"));
        Assert.True(Find("Note3").GetComponent<Note>().Collected);
        Assert.Contains("unityList: 1 2 3 4 5 6", Do("hold P 0.02"));
    }
}
