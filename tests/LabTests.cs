/*
 * Checks the project's behaviours in a Lab scene that each test builds afresh, advancing time with
 * Player.Frame at 0.02 s a frame. Helpers draw a path by switching drawing on, moving the left
 * controller one frame per point and switching it off, or hand a charge its arrays directly, and
 * they find grid markers by tag and position. AssertLine compares a marker's line with an expected
 * field vector within a tolerance, and the expected numbers are worked out in comments beside the
 * asserts. All tests share the one static scene, which each new Lab clears.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using VRTK;
using Xunit;

// The example's scene, driven as its commands drive it, one frame (0.02 s) at a time.
public class LabTests
{
    // drawn one frame apart, so at 0.1 / 0.02 = 5 units a second along x
    private static readonly Vector3[] alongX = Enumerable.Range(0, 6).Select(i => new Vector3(0.7f + 0.1f * i, 1, 0.5f)).ToArray();

    /// <summary>
    /// The first frame runs Start on the enabled behaviours; the grid test counts 64 electric
    /// markers right after it.
    /// </summary>
    private static Lab NewLab()
    {
        Lab lab = new Lab();
        Player.Frame();
        return lab;
    }

    private static void Step(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Player.Frame();
        }
    }

    /// <summary>
    /// Each point is recorded in the frame run right after the controller moves there, so points
    /// are stamped 0.02 s apart; the second toggle turns drawing off, and the charge it spawns is
    /// the newest.
    /// </summary>
    private static FollowDrawnLine3 Draw(Lab lab, params Vector3[] points)
    {
        LeftControllerManager3 buttons = lab.left.GetComponent<LeftControllerManager3>();
        buttons.DrawingTrigger();
        foreach (Vector3 point in points)
        {
            lab.left.transform.position = point;
            Player.Frame();
        }
        buttons.DrawingTrigger();
        // Last works because Instantiate adds each copy at the end of the scene list, whose order
        // FindGameObjectsWithTag keeps.
        return GameObject.FindGameObjectsWithTag("ptCharge").Last().GetComponent<FollowDrawnLine3>();
    }

    // a charge handed its path as DrawLineManager hands it
    private static void Charge(Lab lab, Vector3[] points, float[] times, Vector3[] velocities)
    {
        // The copy's Start runs at the next frame, as for a charge spawned by drawing.
        FollowDrawnLine3 follower = UnityEngine.Object.Instantiate(lab.charge).GetComponent<FollowDrawnLine3>();
        follower.pathPoints = points;
        follower.timeAlongPath = times;
        follower.velocitiesAlongPath = velocities;
    }

    /// <summary>
    /// Single throws unless exactly one marker with the tag stands within 1e-5 of the point.
    /// </summary>
    private static T GridMarker<T>(string tag, Vector3 at) where T : Component =>
        GameObject.FindGameObjectsWithTag(tag).Single(marker => marker.transform.position == at).GetComponent<T>();

    /// <summary>
    /// Left untagged, so lookups and counts by tag never include it; its behaviour draws into the
    /// returned LineRenderer.
    /// </summary>
    private static LineRenderer AddMarker<T>(Vector3 at) where T : Component, new()
    {
        GameObject marker = new GameObject("Marker");
        marker.transform.position = at;
        marker.AddComponent<T>();
        return marker.AddComponent<LineRenderer>();
    }

    /// <summary>
    /// Both checks use the stub's approximate Vector3: the start within 1e-5, the drawn end minus
    /// start within the tolerance.
    /// </summary>
    private static void AssertLine(Vector3 from, Vector3 vector, LineRenderer line, float tolerance)
    {
        Assert.Equal(from, line.GetPosition(0));
        Vector3 drawn = line.GetPosition(1) - from;
        Assert.True(Vector3.Distance(vector, drawn) <= tolerance, $"expected {vector}, drawn {drawn}");
    }

    private static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    [Fact]
    public void ChargeFollowsTheDrawnPathEverySecondFrame()
    {
        Lab lab = NewLab();
        FollowDrawnLine3 charge = Draw(lab, alongX);
        Step(1);
        Assert.Equal(alongX[0], charge.transform.position);
        Step(1);
        Assert.Equal(alongX[1], charge.transform.position);
        // (p1 - p0) / (t1 - t0) = (0.1, 0, 0) / 0.02 = (5, 0, 0), the velocity stored for point 1.
        Assert.Equal(new Vector3(5, 0, 0), charge.velcity);
        Step(2);
        Assert.Equal(alongX[2], charge.transform.position);
    }

    [Fact]
    public void ChargeGoesBackToTheFirstPointAfterTheLast()
    {
        Lab lab = NewLab();
        FollowDrawnLine3 charge = Draw(lab, alongX[0], alongX[1]);
        // Speed is changed before the charge's first frame; with two points the charge must wrap
        // from the last back to index 0.
        charge.speed = 3;
        Step(4);
        Assert.Equal(alongX[1], charge.transform.position);
        Step(1);
        Assert.Equal(alongX[0], charge.transform.position);
        Assert.Equal(0, charge.currentSpot);
    }

    // the charge passes p4 at 500 units a second with c = 1000; the markers stand 0.5 from the path, across it
    [Fact]
    public void ElectricMarkerDrawsTheFieldFromTheRetardedPointInGreen()
    {
        Lab lab = NewLab();
        ElectricLinesAcc marker = GridMarker<ElectricLinesAcc>("markerEl", new Vector3(1, 1, 0));
        marker.constantC = 1000;
        // The drawn 5 units a second times 100 gives the 500 used below.
        marker.ChangeVelocity(100);
        Draw(lab, alongX);
        // Nine frames later the marker follows the charge at point 4.
        Step(9);
        // retarded point p3, r = c (t4 - t3) = 20, curlyr = (0, 0, -0.5), u = (-500, 0, -1000), curlyr . u = 500:
        // E = 20 / 500^3 * (1000^2 - 500^2) * u = 0.12 u
        Assert.Equal(4, marker.currentSpot);
        AssertLine(new Vector3(1, 1, 0), new Vector3(-60, 0, -120), marker.GetComponent<LineRenderer>(), 0.01f);
        Assert.Equal(Color.green, marker.GetComponent<LineRenderer>().material.color);
        // behind the path, with c = 1, no point crosses: the retarded point is the path's first
        Assert.Equal(0, GridMarker<ElectricLinesAcc>("markerEl", new Vector3(0, 1, 0)).retIndex);
    }

    [Fact]
    public void ElectricMarker2TakesTheRetardedTimeFromDistanceOverC()
    {
        Lab lab = NewLab();
        // At x = 1.1 the marker lies 0.5 from p4 = (1.1, 1, 0.5) along z.
        LineRenderer line = AddMarker<ElectricLinesAcc2>(new Vector3(1.1f, 1, 0));
        ElectricLinesAcc2 marker = line.GetComponent<ElectricLinesAcc2>();
        marker.constantC = 1000;
        marker.velocityMultiplier = 100;
        Draw(lab, alongX);
        Step(9);
        // charge at p4, 0.5 away: retarded time t4 - 0.0005, nearest stamp t4, r = 0.5, curlyr . u = 500:
        // E = 0.5 / 500^3 * (1000^2 - 500^2) * (-500, 0, -1000)
        AssertLine(new Vector3(1.1f, 1, 0), new Vector3(-1.5f, 0, -3), line, 0.001f);
        Assert.Equal(Color.green, line.material.color);
    }

    [Fact]
    public void MagneticMarkerDrawsRhatCrossEOverCInBlueUnlessSeeTheLineIsZero()
    {
        Lab lab = NewLab();
        MagneticLinesAcc marker = GridMarker<MagneticLinesAcc>("markerMag", new Vector3(1, 1, 0));
        MagneticLinesAcc hidden = GridMarker<MagneticLinesAcc>("markerMag", new Vector3(1, 2, 0));
        // The asserts below require a nonzero field at this marker yet a line of zero length.
        hidden.seeTheLine = 0;
        foreach (MagneticLinesAcc each in new[] { marker, hidden })
        {
            each.constantC = 1000;
            each.ChangeVelocity(100);
        }
        Draw(lab, alongX);
        Step(9);
        // E = (-60, 0, -120) as for the electric marker there, rhat = (0, 0, -1): B = (1 / 1000) (0, 60, 0)
        AssertLine(new Vector3(1, 1, 0), new Vector3(0, 0.06f, 0), marker.GetComponent<LineRenderer>(), 1e-4f);
        Assert.Equal(Color.blue, marker.GetComponent<LineRenderer>().material.color);
        Assert.NotEqual(0, Vector3.Cross(hidden.rhat, hidden.electricField).magnitude);
        AssertLine(new Vector3(1, 2, 0), Vector3.zero, hidden.GetComponent<LineRenderer>(), 0);
        Assert.Equal(0, GridMarker<MagneticLinesAcc>("markerMag", new Vector3(0, 1, 0)).retIndex);
    }

    [Fact]
    public void ChargeAtRestGivesCoulombsFieldAndNoMagneticField()
    {
        Lab lab = NewLab();
        Vector3 at = new Vector3(2, 1, 1);
        LineRenderer line2 = AddMarker<ElectricLinesAcc2>(at);
        // Thirty stamps 0.1 s apart at one point with zero velocity keep the charge at rest, 0.5
        // from the marker along x.
        Charge(lab, Enumerable.Repeat(new Vector3(1.5f, 1, 1), 30).ToArray(),
            Enumerable.Range(0, 30).Select(i => 0.1f * i).ToArray(), new Vector3[30]);
        Step(20);
        // K Q / d^2 = 1 / 0.5^2, along +x; ElectricLinesAcc within c dt / d^3 = 0.1 / 0.125
        Vector3 coulomb = new Vector3(4, 0, 0);
        AssertLine(at, coulomb, line2, 1e-4f);
        Assert.True(GridMarker<ElectricLinesAcc>("markerEl", at).currentSpot >= 6);
        AssertLine(at, coulomb, GridMarker<LineRenderer>("markerEl", at), 0.8f);
        // With zero velocity the magnetic marker here must draw a line of zero length.
        AssertLine(at, Vector3.zero, GridMarker<LineRenderer>("markerMag", at), 1e-5f);
    }

    [Fact]
    public void MagneticLines3DrawsKOverCd2VCrossDirection()
    {
        Lab lab = NewLab();
        LineRenderer line = AddMarker<MagneticLines3>(new Vector3(1.1f, 1, 0));
        Draw(lab, alongX);
        Step(9);
        // charge at p4 with v = (5, 0, 0), direction (0, 0, -1), d = 0.5: 1 / 0.25 * (0, 5, 0)
        AssertLine(new Vector3(1.1f, 1, 0), new Vector3(0, 20, 0), line, 1e-3f);
        Assert.Equal(Color.blue, line.material.color);
    }

    [Fact]
    public void MagneticLines3AddsUpEveryCharge()
    {
        Lab lab = NewLab();
        LineRenderer line = AddMarker<MagneticLines3>(new Vector3(10, 0, 0));
        // One charge 1 unit above the marker along z moving (1, 0, 0), the other 2 below moving
        // (0, 2, 0), each with a single point stamped 0.
        Charge(lab, new[] { new Vector3(10, 0, 1) }, new[] { 0f }, new[] { new Vector3(1, 0, 0) });
        Charge(lab, new[] { new Vector3(10, 0, -2) }, new[] { 0f }, new[] { new Vector3(0, 2, 0) });
        Step(3);
        // (1, 0, 0) x (0, 0, -1) / 1^2 + (0, 2, 0) x (0, 0, 1) / 2^2
        AssertLine(new Vector3(10, 0, 0), new Vector3(0.5f, 1, 0), line, 1e-5f);
    }

    [Fact]
    public void MenuSlidersSetVelocityMultiplierAndCOnEveryMarker()
    {
        Lab lab = NewLab();
        // Each slider starts at 0, so both values are changes and their listeners reach every
        // tagged marker.
        lab.velocity.value = 2;
        lab.c.value = 3;
        Assert.All(GameObject.FindGameObjectsWithTag("markerEl").Select(m => m.GetComponent<ElectricLinesAcc>()),
            marker => Assert.Equal((2f, 3f), (marker.velocityMultiplier, marker.constantC)));
        Assert.All(GameObject.FindGameObjectsWithTag("markerMag").Select(m => m.GetComponent<MagneticLinesAcc>()),
            marker => Assert.Equal((2f, 3f), (marker.velocityMultiplier, marker.constantC)));
    }

    [Fact]
    public void GridIsBuiltRebuiltClearedAndMade()
    {
        Lab lab = NewLab();
        GenerateGrid grid = lab.grid.GetComponent<GenerateGrid>();
        // Four per side: 4^3 = 64 of each kind, and 192 = 3 x 64 entries in allMarkersArray.
        Assert.Equal((64, 64, 192), (Count("markerEl"), Count("markerMag"), grid.allMarkersArray.Length));
        Assert.NotNull(GridMarker<ElectricLinesAcc>("markerEl", new Vector3(3, 3, 3)));

        // The new spacing takes effect by the next frame: still 64 of each, one of them now at
        // (1.5, 1.5, 1.5).
        lab.spacing.value = 0.5f;
        Player.Frame();
        Assert.Equal((64, 64), (Count("markerEl"), Count("markerMag")));
        Assert.NotNull(GridMarker<MagneticLinesAcc>("markerMag", new Vector3(1.5f, 1.5f, 1.5f)));

        // clear and make are flags that the grid acts on in the next frame.
        grid.clear = true;
        Player.Frame();
        Assert.Equal(0, Count("markerEl"));
        grid.make = true;
        Player.Frame();
        Assert.Equal(64, Count("markerEl"));

        // ClearGrid leaves the markers until the next frame, while ClearGrid2 removes the magnetic
        // ones at once.
        grid.ClearGrid();
        Assert.Equal(64, Count("markerEl"));
        Player.Frame();
        Assert.Equal(0, Count("markerEl"));
        grid.make = true;
        Player.Frame();
        grid.ClearGrid2();
        Assert.Equal(0, Count("markerMag"));
    }

    [Fact]
    public void GridDimensionIsRounded()
    {
        Lab lab = NewLab();
        // 2.6 rounds to 3: 3^3 = 27 of each kind and 81 entries in all.
        lab.dimension.value = 2.6f;
        Player.Frame();
        Assert.Equal((27, 27, 81), (Count("markerEl"), Count("markerMag"), lab.grid.GetComponent<GenerateGrid>().allMarkersArray.Length));
    }

    [Fact]
    public void ClearSceneDestroysMarkersChargesAndPathsAtOnce()
    {
        Lab lab = NewLab();
        Draw(lab, alongX);
        // No frame runs before the count, so ClearScene must remove everything at once.
        lab.grid.GetComponent<GenerateGrid>().ClearScene();
        Assert.Equal(0, new[] { "markerEl", "markerMag", "ptCharge", "path" }.Sum(Count));
    }

    [Fact]
    public void AfterClearSceneMarkersTakeUpTheNextChargeDrawn()
    {
        Lab lab = NewLab();
        Draw(lab, alongX);
        Step(2);
        GenerateGrid grid = lab.grid.GetComponent<GenerateGrid>();
        // Markers rebuilt after ClearScene must take up the charge of the reversed path drawn
        // next.
        grid.ClearScene();
        grid.make = true;
        FollowDrawnLine3 next = Draw(lab, alongX.Reverse().ToArray());
        Step(2);
        Assert.Equal(64, Count("markerEl"));
        Assert.All(GameObject.FindGameObjectsWithTag("markerEl"), m => Assert.Same(next.gameObject, m.GetComponent<ElectricLinesAcc>().ptCharge));
    }

    [Fact]
    public void BothLeftButtonsToggleDrawing()
    {
        Lab lab = NewLab();
        DrawLineManager drawing = lab.left.GetComponent<DrawLineManager>();
        // Either button flips the same enabled flag of DrawLineManager.
        lab.left.GetComponent<LeftControllerManager3>().DrawingTrigger();
        Assert.True(drawing.enabled);
        lab.left.GetComponent<LeftControllerManager3>().TeleportingTrigger();
        Assert.False(drawing.enabled);
        lab.left.GetComponent<LeftControllerManager3>().TeleportingTrigger();
        Assert.True(drawing.enabled);
    }

    [Fact]
    public void DrawingRecordsWhereTheControllerMovedAndSpawnsACharge()
    {
        Lab lab = NewLab();
        Vector3[] points = { new Vector3(0, 1, 0), new Vector3(0.4f, 1, 0), new Vector3(0.4f, 1.2f, 0) };
        LeftControllerManager3 buttons = lab.left.GetComponent<LeftControllerManager3>();
        buttons.DrawingTrigger();
        lab.left.transform.position = points[0];
        // Two frames at the first point record it once, since Update skips a position equal to the
        // last one.
        Step(2);
        foreach (Vector3 point in points.Skip(1))
        {
            lab.left.transform.position = point;
            Player.Frame();
        }
        buttons.DrawingTrigger();

        LineRenderer path = GameObject.FindGameObjectWithTag("path").GetComponent<LineRenderer>();
        Assert.Equal(points, Enumerable.Range(0, path.positionCount).Select(path.GetPosition));
        FollowDrawnLine3 charge = GameObject.FindGameObjectWithTag("ptCharge").GetComponent<FollowDrawnLine3>();
        Assert.Equal(points, charge.pathPoints);
        // recorded at the frames of 0.02 s, 0.06 s (none at 0.04 s, where it stood) and 0.08 s, from the first
        Assert.Equal(new[] { 0f, 0.04f, 0.06f }, charge.timeAlongPath.Select(t => MathF.Round(t, 4)));
        // 0.4 / 0.04 = 10 along x, then 0.2 / 0.02 = 10 along y; the first point keeps the zero of
        // a new array.
        Assert.Equal(new[] { Vector3.zero, new Vector3(10, 0, 0), new Vector3(0, 10, 0) }, charge.velocitiesAlongPath);
        Assert.NotNull(charge.GetComponent<Rigidbody>());
    }

    [Fact]
    public void DrawingNothingMakesNoCharge()
    {
        Lab lab = NewLab();
        lab.left.GetComponent<LeftControllerManager3>().DrawingTrigger();
        // No frame runs between the toggles, so no point is recorded and OnDisable returns without
        // a charge.
        lab.left.GetComponent<LeftControllerManager3>().DrawingTrigger();
        Player.Frame();
        Assert.Equal(0, Count("ptCharge"));
    }

    [Fact]
    public void TriggerDropsAColourMarkerWhereTheRightControllerIs()
    {
        Lab lab = NewLab();
        lab.right.transform.position = new Vector3(1, 2, 3);
        // Quaternion has no approximate ==, so the marker must copy these four fields exactly.
        lab.right.transform.rotation = new Quaternion(0, 0.6f, 0, 0.8f);
        lab.right.GetComponent<VRTK_ControllerEvents>().PressTrigger();
        GameObject marker = GameObject.FindGameObjectWithTag("colorMarker");
        Assert.Equal(new Vector3(1, 2, 3), marker.transform.position);
        Assert.Equal(new Quaternion(0, 0.6f, 0, 0.8f), marker.transform.rotation);
    }

    [Fact]
    public void GripDragsTheMenuPanelAfterASecondUntilReleased()
    {
        Lab lab = NewLab();
        VRTK_ControllerEvents buttons = lab.right.GetComponent<VRTK_ControllerEvents>();
        panelMoverController mover = lab.right.GetComponent<panelMoverController>();
        // The mover is on at once, but it gets the panel only after about a second: 45 frames (0.9
        // s) leave it unset, 10 more (1.1 s in all) set it.
        buttons.PressGrip();
        Assert.True(mover.enabled);
        Step(45);
        Assert.Null(mover.panelScript);
        Step(10);
        Assert.Same(lab.cube, mover.panelOrigin);
        Assert.Same(lab.cube.GetComponent<panelMover>(), mover.panelScript);

        lab.right.transform.position = new Vector3(2, 0, 1);
        Player.Frame();
        Assert.Equal(new Vector3(2, 0, 1), lab.cube.transform.position);
        // Once released the mover is off, so the later move leaves the cube where it was.
        buttons.ReleaseGrip();
        lab.right.transform.position = new Vector3(3, 0, 0);
        Player.Frame();
        Assert.False(mover.enabled);
        Assert.Equal(new Vector3(2, 0, 1), lab.cube.transform.position);
    }

    [Fact]
    public void RightControllerWithoutControllerEventsLogsTheErrorAndWiresNothing()
    {
        NewLab();
        GameObject controller = new GameObject("Controller");
        controller.AddComponent<MenueControllerListener>();
        TextWriter console = Console.Error;
        StringWriter errors = new StringWriter();
        // Console.Error is swapped only for this frame, in which the listener's Start must report
        // the missing VRTK_ControllerEvents.
        Console.SetError(errors);
        Player.Frame();
        Console.SetError(console);
        Assert.Contains("VRTK_ControllerEvents", errors.ToString());
    }
}
