/*
 * Runs levels through scripted taps, holds, crashes, trigger entries and single engine frames. It
 * then checks health marks, mini-map layers, fork height, level steps, wheel forces, mesh poses
 * and marker animation. Each test starts a level with StartLevel and continues its script after
 * OK.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class VehicleTests : GameTest
{
    [Fact]
    public void TruckCrashes_EachTakesAHealthMark_AndTheLastFailsTheLevel()
    {
        StartLevel(1);
        // Four barrier crashes remove Health4 but leave Health5. The fifth crash plus LifterStop
        // removes Health5, and three seconds later the level has failed, with the analytics event
        // printed and the fail panel's offsetMin at (-30, -30).
        Play(OK + "; crash Truck Barrier; crash Truck Barrier; crash Truck Barrier; crash Truck Barrier");
        Assert.Null(Find("Health4"));
        Assert.NotNull(Find("Health5"));
        Assert.False(Manager.levelFailed);
        Play("crash Truck Barrier; crash Truck LifterStop; wait 3");
        Assert.Null(Find("Health5"));
        Assert.True(Printed("[analytics] level_failed1 level_num=1"));
        Assert.Equal(new Vector2(-30, -30), Find("FailPanel").GetComponent<RectTransform>().offsetMin);
    }

    [Fact]
    public void MiniMap_HideAndShowSwitchItsLayer()
    {
        StartLevel(1);
        // Hiding the mini map moves it to layer 9, and showing it moves it back to 8.
        Play(OK + "; tap HideMap");
        Assert.Equal(9, Manager.miniMap.layer);
        Play("tap ShowMap");
        Assert.Equal(8, Manager.miniMap.layer);
    }

    [Fact]
    public void Fork_MovesWhileHeld_WithinItsTravel()
    {
        StartLevel(2);
        // The fork rises about one unit a second from 0.2: near 1.2 after 1 s, capped at 3.5 after
        // 6 s. One second down gives about 2.5, which holds after release, and five more seconds
        // stop it at 0.2.
        Play(OK + "; hold ForkUp; wait 1");
        var lifter = Find("Forklift").GetComponent<LifterController>();
        Assert.InRange(lifter.forkHeight(), 1.15f, 1.25f);
        Play("wait 5; release ForkUp");
        Assert.Equal(3.5f, lifter.forkHeight());
        Play("hold ForkDown; wait 1; release ForkDown; wait 1");
        Assert.InRange(lifter.forkHeight(), 2.45f, 2.55f);
        Play("hold ForkDown; wait 5");
        Assert.Equal(0.2f, lifter.forkHeight());
    }

    [Fact]
    public void PalletHandle_IsPickedByTheForkAlone()
    {
        StartLevel(4);
        var level = Find("Level").GetComponent<Level4>();
        // Only the fork entering the pallet handle counts a step; the forklift body does not.
        Play(OK + "; enter Forklift PalletHandle1; wait 0.1");
        Assert.Equal(0, level.stepsDone);
        Play("enter Fork PalletHandle1");
        Assert.Equal(1, level.stepsDone);
    }

    [Fact]
    public void TruckWheels_AntiRollBarPushesBySideTravel_AndMeshesSpinSteerAndSit()
    {
        StartLevel(1);
        Transform truck = Find("Truck").transform;
        var bar = truck.GetComponent<AntiRollBar>();
        // The left wheel sits 0.12 lower than the right, giving no net vertical force but a torque
        // of -4000 about z. At 120 rpm, or 720 degrees a second, the 14.4-degree spin matches one
        // 0.02 s frame. The mesh also takes the 10-degree steer, sits at height 0.5, and moves to
        // 4.76 after the truck moves.
        bar.WheelL.transform.localPosition = new Vector3(-1, 0.06f, 0);
        bar.WheelR.transform.localPosition = new Vector3(1, 0.18f, 0);
        bar.WheelL.rpm = 120;
        bar.WheelL.steerAngle = 10;
        Engine.RunFrame();

        var body = truck.GetComponent<Rigidbody>();
        Assert.Equal(0f, body.GetAccumulatedForce().y, 2);
        Assert.Equal(-4000f, body.GetAccumulatedTorque().z, 0);
        Transform mesh = Find("WheelMeshL").transform;
        Assert.Equal(14.4f, mesh.localEulerAngles.x, 2);
        Assert.Equal(10f, mesh.localEulerAngles.y, 2);
        Assert.Equal(0.5f, mesh.position.y, 3);

        Play("move Truck 0 5 20");
        Assert.Equal(4.76f, mesh.position.y, 3);
    }

    [Fact]
    public void Markers_ArrowBobs_AndGlowBlinksGreenAndYellow()
    {
        StartLevel(1);
        Transform arrow = Find("Arrow").transform;
        Material glow = Find("Marker").GetComponent<MeshRenderer>().material;
        var heights = new List<float>();
        var colors = new List<Color>();
        // Over 60 frames the arrow dips below 2, ends more than 1 above that low point and turns.
        // The glow starts and ends green with yellow in between.
        for (int frame = 0; frame < 60; frame++)
        {
            Engine.RunFrame();
            heights.Add(arrow.localPosition.y);
            colors.Add(glow.color);
        }
        Assert.True(heights.Min() < 2f);
        Assert.True(heights.Last() > heights.Min() + 1f);
        Assert.NotEqual(0f, arrow.localEulerAngles.y);
        Assert.Equal(Color.green, colors.First());
        Assert.Contains(Color.yellow, colors);
        Assert.Equal(Color.green, colors.Last());
    }
}
