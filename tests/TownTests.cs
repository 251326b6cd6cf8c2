/*
 * Drives the town scene frame by frame under xUnit and checks the clock, its triggers, the bus
 * loop, each character's daily route, the question dialog, both cameras and arrow-key movement.
 * Every JobTests test gets a freshly built scene from its constructor, while RuleTests build it
 * themselves where needed. Tests mostly call Town.Run with a target clock time plus optional
 * "HH:MM=input" entries, then read back transforms, animation playing lists, Engine.screen,
 * console output or component fields. FramesUntil steps single frames of Town.FrameTime directly
 * when a test needs an exact frame count.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test per job, each through the scene that the example builds.
/// </summary>
public class JobTests {
    /// <summary>
    /// xUnit creates a new instance for each test, so every test in this class starts from a scene
    /// rebuilt here.
    /// </summary>
    public JobTests() {
        Town.Build();
    }

    /// <summary>
    /// Looks objects up by their exact scene names, which the tests use as they stand.
    /// </summary>
    internal static Transform Find(string name) {
        return GameObject.Find(name).transform;
    }

    /// <summary>
    /// Compares by Euclidean distance with a 0.01 tolerance, so float drift from frame stepping
    /// does not fail a test, and reports both vectors on failure.
    /// </summary>
    internal static void Near(Vector3 expected, Vector3 actual) {
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", was " + actual);
    }

    /// <summary>
    /// The character rides the bus: its child, standing at the bus's origin.
    /// </summary>
    private static void RidesTheBus(Transform character) {
        // Checks both the parent link and the world position, so a character that merely stands
        // where the bus is does not count as riding.
        Transform bus = Find("Bus placeholder");
        Assert.Same(bus, character.parent);
        Near(bus.position, character.position);
    }

    /// <summary>
    /// Runs frames until the condition holds and returns how many it took.
    /// </summary>
    internal static int FramesUntil(Func<bool> condition) {
        // Returns 0 without running any frame if the condition already holds, and loops forever if
        // it never does.
        int frames = 0;
        for (; !condition(); frames++) {
            Engine.Frame(Town.FrameTime);
        }
        return frames;
    }

    [Fact]
    public void ClockMovesOnFiresTriggersAtTheirTimeAndIsDrawn() {
        WorldTimeTriggers clock = (WorldTimeTriggers)GameObject.Find("Main Camera").GetComponent(typeof(WorldTimeTriggers));
        // Holds the clock reading at the moment the trigger's delegate runs, so the test can tell
        // whether it fired on time or late.
        int firedAt = 0;
        // Added before the clock's own Start has run.
        clock.addTrigger(new TimeTrigger(7, 3, delegate() { firedAt = clock.getTimeInMinutes(); }));

        // 7 * 60 + 5 is 425 minutes, two minutes past the trigger, so it has had time to fire.
        int frames = FramesUntil(() => clock.getTimeInMinutes() == 7 * 60 + 5);
        // 423 proves it fired at exactly 07:03 and not on a later frame.
        Assert.Equal(7 * 60 + 3, firedAt);
        Assert.Equal("07:05", Engine.screen);

        // A game minute lasts 1.44 s, so 145 s of frames from 07:00 end at 08:40.
        for (; frames < 7250; frames++) {
            Engine.Frame(Town.FrameTime);
        }
        // The frame count carries on from FramesUntil, so the total is 7250 frames; 145 / 1.44 is
        // about 100.7, and 100 whole minutes past 07:00 is 520, which is 08:40.
        Assert.Equal(8 * 60 + 40, clock.getTimeInMinutes());
    }

    [Fact]
    public void SunTurnsWithTheClock() {
        Town.Run("12:00");
        // 45 degrees about x turns forward to (0, -sin 45, cos 45).
        Near(new Vector3(0, -0.7071f, 0.7071f), Find("Sun").forward);
    }

    [Fact]
    public void BusDrivesItsLoopAndWaitsAtEachStop() {
        // Console output is captured because the bus's path log is read back at the end; the
        // finally block restores it even when an assertion throws.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try {
            BusMovement bus = (BusMovement)GameObject.Find("Bus placeholder").GetComponent(typeof(BusMovement));
            // The doors' animation sits on the bus's first child.
            Animation doors = bus.transform.GetChild(0).gameObject.animation;

            FramesUntil(() => bus.busState == BusStates.Stopped);
            // The first stop is at (200, 0, 160), and the doors open on arrival.
            Near(new Vector3(200, 0, 160), bus.transform.position);
            Assert.Equal(new[] { "DoorOpen" }, doors.playing);

            // The frames spent stopped, times the frame time, must exceed 6 seconds before the bus
            // drives again.
            Assert.True(FramesUntil(() => bus.busState == BusStates.Driving) * Town.FrameTime > 6.0f);
            Assert.Equal(new[] { "DoorClose" }, doors.playing);

            // Running on to 07:55 covers the whole loop plus the start of the next lap.
            Town.Run("07:55");
        } finally {
            Console.SetOut(console);
        }
        string[] busLines = log.ToString().Split('\n').Where(line => line.StartsWith("Bus")).ToArray();
        // The expected log is each leg's start line followed by "Bus stopped", five pairs, then
        // one more start line: eleven lines in all.
        string[] legs = { "BusParkToSmith", "BusSmithToWatson", "BusWatsonToDoctor", "BusDoctorToOffice", "BusOfficeToPark" };
        // After BusOfficeToPark the loop starts over with BusParkToSmith.
        Assert.Equal(legs.SelectMany(leg => new[] { "Bus starting path: " + leg, "Bus stopped" })
                         .Append("Bus starting path: BusParkToSmith"), busLines);
    }

    [Fact]
    public void MrSmithWalksToTheBusRidesItAndWalksToTheOffice() {
        Transform smith = Find("MisterSmith placeholder");
        Transform bus = Find("Bus placeholder");
        Animation model = smith.GetChild(0).gameObject.animation;

        Town.Run("07:06");
        // By 07:06 he has left (230, 0, 150), and the walk cycle is playing.
        Assert.NotEqual(new Vector3(230, 0, 150), smith.position);
        Assert.Equal(new[] { "WalkCycleMale" }, model.playing);

        Town.Run("07:14");
        // The bus position at boarding time is kept to show that the bus has moved on with him
        // aboard by 07:20.
        Vector3 boarded = bus.position;
        Town.Run("07:20");
        Assert.NotEqual(boarded, bus.position);
        RidesTheBus(smith);
        // No walk animation plays while he rides.
        Assert.Empty(model.playing);

        Town.Run("07:56");
        // By 07:56 he has left the bus, is away from it and walks again.
        Assert.Null(smith.parent);
        Assert.NotEqual(bus.position, smith.position);
        Assert.Equal(new[] { "WalkCycleMale" }, model.playing);

        // At 14:30 he leaves the office walk and rides the bus again.
        Town.Run("14:31");
        boarded = bus.position;
        Town.Run("14:40");
        Assert.NotEqual(boarded, bus.position);
        RidesTheBus(smith);
    }

    [Fact]
    public void QuestionAt0724SwitchesTheFollowCameraOnKey1Only() {
        Town.Run("07:24");
        // The question text and the clock share the screen string, with the clock on the last
        // line.
        Assert.Equal("Do you want to follow Doc Watson?\n\n1. Yes\n2. No\n07:24", Engine.screen);
        // Key 1 at 07:25 switches the follow camera to Doc Watson and clears the question by
        // 07:26.
        Town.Run("07:26", "07:25=Alpha1");
        Assert.Equal("DocWatson placeholder", CameraFollow.instance.target.name);
        Assert.Equal("07:26", Engine.screen);

        // Rebuilding resets the scene and clock so the same question can be answered with 2, which
        // keeps the camera on Mr Smith.
        Town.Build();
        Town.Run("07:26", "07:25=Alpha2");
        Assert.Equal("MisterSmith placeholder", CameraFollow.instance.target.name);
    }

    [Fact]
    public void MissSmithLeavesHomeRidesTheBusAndWalksToTheOffice() {
        Transform missSmith = Find("MissSmith placeholder");
        Transform bus = Find("Bus placeholder");

        Town.Run("07:01");
        // (232, 0, 150) is where she starts; by 07:01 she has left.
        Assert.NotEqual(new Vector3(232, 0, 150), missSmith.position);

        Town.Run("07:20");
        RidesTheBus(missSmith);

        Town.Run("07:36");
        Assert.NotEqual(bus.position, missSmith.position);

        // Her walk ends at 07:51; she stays there while the bus drives on.
        Town.Run("07:55");
        Vector3 busAt0755 = bus.position;
        Town.Run("08:00");
        Assert.Null(missSmith.parent);
        // She ends her walk at (-4, 0, 72), off the bus.
        Near(new Vector3(-4, 0, 72), missSmith.position);
        Assert.NotEqual(busAt0755, bus.position);
    }

    [Fact]
    public void MrHansenWalksTheDogThenLeavesHomeAndRidesTheBus() {
        Transform hansen = Find("MrHansen placeholder");

        Town.Run("07:01");
        Assert.NotEqual(new Vector3(40, 0, -20), hansen.position);

        Town.Run("08:21");
        // Back at (40, 0, -20) by 08:21 and not on the bus, then aboard by 08:30.
        Near(new Vector3(40, 0, -20), hansen.position);
        Assert.Null(hansen.parent);

        Town.Run("08:30");
        RidesTheBus(hansen);
    }

    [Fact]
    public void DocWatsonJogsRidesToWorkAndRidesOnAfterWork() {
        Transform watson = Find("DocWatson placeholder");

        Town.Run("07:02");
        Assert.NotEqual(new Vector3(225, 0, 270), watson.position);

        Town.Run("08:23");
        // His jog ends at (225, 0, 270), where he boards; at 08:39 he is off at (122, 0, 255), and
        // he is riding again by 08:43.
        Near(new Vector3(225, 0, 270), watson.position);
        Town.Run("08:27");
        RidesTheBus(watson);

        Town.Run("08:39");
        Assert.Null(watson.parent);
        Near(new Vector3(122, 0, 255), watson.position);

        Town.Run("08:43");
        RidesTheBus(watson);
    }

    [Fact]
    public void FollowCameraStaysBehindMrSmithAndFacesHimAfterAMouseTurn() {
        Transform smith = Find("MisterSmith placeholder");
        Camera camera = Camera.main;
        CameraFollow follow = CameraFollow.instance;
        // The yaw limit in degrees is fieldOfView / 1.5 times aspect; for example 60 and 1.5 give
        // 60 degrees.
        float allowed = camera.fieldOfView / 1.5f * camera.aspect;

        foreach (string until in new[] { "07:02", "07:04" }) {
            Town.Run(until, "07:02=Mouse X:0.6");
            // The camera must sit followDistance behind him along his forward and followHeight
            // above him along his up, even after the mouse turn at 07:02.
            Near(smith.position - smith.forward * follow.followDistance + smith.up * follow.followHeight, camera.transform.position);
            Vector3 facing = camera.transform.forward;
            Vector3 toTarget = smith.position - camera.transform.position;
            // Flattening both vectors compares only the turn about the vertical axis; AngleTo's
            // result is in radians, hence Rad2Deg.
            facing.y = toTarget.y = 0;
            float yaw = CameraFollow.AngleTo(facing.normalized, toTarget.normalized) * Mathf.Rad2Deg;
            Assert.True(yaw <= allowed + 0.01f, "yaw " + yaw + " over " + allowed);
        }
    }

    [Fact]
    public void BusCameraSitsBehindTheBusAndPullsInBehindTheDoctors() {
        Transform camera = Find("Bus camera");
        ThirdPersonCamera bus = ThirdPersonCamera.instance;

        Town.Run("07:22");
        // With a clear view the camera keeps distance 4, directly behind the bus along world -z.
        Assert.Equal(4.0f, bus.distance);
        Near(Find("Bus placeholder").position - new Vector3(0, 0, 4), camera.position);

        Town.Run("07:29");
        // By 07:29 the doctors stand between the camera and the bus, so the distance has dropped
        // below 3 and the camera stays behind the bus on the -z line.
        Assert.True(bus.distance < 3.0f, "distance " + bus.distance);
        Near(Find("Bus placeholder").position - new Vector3(0, 0, bus.distance), camera.position);

        // A wall just behind the office stop keeps the view blocked while the bus waits there; the
        // pull-in stops at 0.25.
        GameObject wall = new GameObject("Wall");
        // The wall is 0.4 thick and centred at z 59.4.
        wall.transform.position = new Vector3(0, 1, 59.4f);
        wall.AddComponent<BoxCollider>().size = new Vector3(10, 10, 0.4f);
        Town.Run("07:45");
        // The distance may shrink but must not go below 0.25.
        Assert.True(bus.distance >= 0.25f, "distance " + bus.distance);
    }

    [Fact]
    public void PlayerMovesForwardWithTheUpArrow() {
        Transform player = Find("Player");
        // Turned to face east, forward is east.
        player.rotation = Quaternion.Euler(0, 90, 0);
        Vector3 start = player.position;
        // The range allows 7.1 to 7.3, five units a second over the one game minute from 07:01 to
        // 07:02, with no drift in z.
        Town.Run("07:02", "07:01=UpArrow");
        // A game minute is 1.44 s, give or take a frame.
        Assert.InRange(player.position.x - start.x, 5 * 1.44f - 0.1f, 5 * 1.44f + 0.1f);
        Assert.InRange(player.position.z - start.z, -0.01f, 0.01f);
    }
}

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests {
    [Fact]
    public void TimeTriggerFiresOnceOnlyAtOrAfterItsTime() {
        int runs = 0;
        // Runs counts the calls, so a second firing would show as 2.
        TimeTrigger trigger = new TimeTrigger(7, 30, delegate() { runs++; });
        trigger.checkTrigger(6, 45);
        trigger.checkTrigger(7, 29);
        Assert.Equal(0, runs);
        // A later hour with fewer minutes is past the trigger too, as when the clock starts late.
        trigger.checkTrigger(8, 5);
        Assert.Equal(1, runs);
        trigger.checkTrigger(8, 30);
        Assert.Equal(1, runs);
    }

    [Fact]
    public void ChoiceIgnoresDigitsWhileNoQuestionIsOpenAndUnlistedDigitsAndKeepsTheFirstAnswer() {
        // This class has no constructor, so each test that needs the scene builds it itself.
        Town.Build();
        GUIChoiceRequest choice = (GUIChoiceRequest)GameObject.Find("Main Camera").GetComponent(typeof(GUIChoiceRequest));
        // A 1 pressed at 07:20, before the question opens, leaves the result at -1.
        Town.Run("07:21", "07:20=Alpha1");
        Assert.Equal(-1, choice.GetQueryResult());

        // The question lists 1 and 2 only.
        Town.Run("07:27", "07:24=Alpha0", "07:24=Alpha7", "07:25=Alpha2", "07:26=Alpha1");
        // 0 and 7 are skipped, 2 is taken, and the later 1 does not replace it, so the camera
        // stays on Mr Smith.
        Assert.Equal(2, choice.GetQueryResult());
        Assert.Equal("MisterSmith placeholder", CameraFollow.instance.target.name);
    }

    [Fact]
    public void BusCameraTakesTheMouseOnceAFrameWhileTheViewIsBlocked() {
        // The last of these frames is the first that the doctor's blocks.
        Town.Build();
        // Counts frames until the distance first drops below 4, which is the first blocked frame.
        int blocked = JobTests.FramesUntil(() => ThirdPersonCamera.instance.distance < 4);

        // The same mouse move, in the blocked frame or in the one before, turns the camera alike.
        Vector3[] facing = new Vector3[2];
        // Pass 0 moves the mouse on the blocked frame and pass 1 on the frame before, each from a
        // rebuilt scene, with every other frame at zero.
        for (int before = 0; before < 2; before++) {
            Town.Build();
            for (int frame = 1; frame <= blocked; frame++) {
                Input.axes["Mouse Y"] = frame == blocked - before ? 1 : 0;
                Engine.Frame(Town.FrameTime);
            }
            facing[before] = Camera.main.transform.forward;
        }
        // Both passes must end facing the same way.
        JobTests.Near(facing[1], facing[0]);
    }

    [Fact]
    public void LeftArrowWinsOverRight() {
        Town.Build();
        Transform player = JobTests.Find("Player");
        Vector3 start = player.position;
        Town.Run("07:02", "07:01=LeftArrow", "07:01=RightArrow");
        // Moving more than 5 units toward lower x in one game minute shows that left kept nearly
        // full speed and was not cancelled by right.
        Assert.True(player.position.x < start.x - 5);
    }
}
