/*
 * Tests each gaze widget on its own in the empty Test scene. Each test builds just the named
 * objects and parents that the widget looks up, runs a frame so its Start and Update run, and
 * reads back what the widget wrote. The cursor takes its depth from the Links scale and its alpha
 * from the pointer. TriggerProgress turns selection progress into a ring cutoff and fades its
 * detail text. TriggerSetter forwards messages to animator parameters. BoxColliderSize sizes the
 * collider from the text rectangle. HeadTracker turns at a fixed rate.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Job 9: the gaze widgets, each on the objects that its Start looks up.
/// </summary>
public class WidgetTests
{
    [Fact]
    public void FastGazeCursorSitsAtTheLinksDepthAndFadesWithThePointer()
    {
        Run.Load("Test");
        GameObject eye = new GameObject("CenterEyeAnchor");
        // A yaw of 90 points the eye's forward along +x, so the cursor lands on the x axis. The
        // 1600 there is the depth that goes with a Links scale of 2.
        eye.transform.rotation = Quaternion.Euler(0, 90, 0);
        new GameObject("Links").transform.localScale = new Vector3(2, 2, 2);
        GameObject ring = new GameObject("GazePointerRing");
        OVRGazePointer pointer = ring.AddComponent<OVRGazePointer>();
        pointer.rayTransform = eye.transform;
        pointer.visibilityStrength = 0.25f;
        ring.AddComponent<FastGazeCursor>();
        Engine.Frame(Run.Frame);
        Assert.Equal("(1600.0, 0.0, 0.0)", ring.transform.position.ToString());
        // The material alpha follows the pointer's visibilityStrength, 0.25 here.
        Assert.Equal(0.25f, ring.GetComponent<MeshRenderer>().material.GetColor("_Color").a);
    }

    [Fact]
    public void TriggerProgressShowsTheRingAndFadesTheDetailWhileFocused()
    {
        Run.Load("Test");
        OVRGazePointer pointer = new GameObject("GazePointerRing").AddComponent<OVRGazePointer>();
        GameObject island = new GameObject("Island");
        GameObject trigger = new GameObject("Trigger");
        trigger.transform.SetParent(island.transform);
        trigger.AddComponent<Text>().text = "Island";
        trigger.AddComponent<TriggerProgress>();
        GameObject ring = new GameObject("ProgressRing");
        ring.transform.SetParent(island.transform);
        ring.AddComponent<MeshRenderer>();
        GameObject detail = new GameObject("detail");
        detail.transform.SetParent(island.transform);
        detail.AddComponent<Text>();
        Engine.Frame(Run.Frame);
        // Start clears the trigger's text and hides the detail before anything is focused.
        Assert.Equal("", trigger.GetComponent<Text>().text);
        Assert.Equal(0f, detail.GetComponent<CanvasRenderer>().GetAlpha());

        pointer.SelectionProgress = 0.25f;
        trigger.SendMessage("ShowDetail");
        Engine.Frame(Run.Frame);
        Assert.True(ring.activeSelf);
        // A progress of 0.25 gives a cutoff of 0.75, so the cutoff falls as progress rises.
        Assert.Equal(0.75f, ring.GetComponent<MeshRenderer>().material.GetFloat("_AlphaCutoff"));
        Assert.Equal(1f, detail.GetComponent<CanvasRenderer>().GetAlpha());

        trigger.SendMessage("HideDetail");
        Engine.Frame(Run.Frame);
        // HideDetail both hides the ring and takes the detail alpha back to 0.
        Assert.False(ring.activeSelf);
        Assert.Equal(0f, detail.GetComponent<CanvasRenderer>().GetAlpha());
    }

    [Fact]
    public void TriggerSetterForwardsToTheAnimator()
    {
        Run.Load("Test");
        GameObject trigger = new GameObject("Trigger");
        trigger.AddComponent<TriggerSetter>();
        Engine.Frame(Run.Frame);
        foreach (string message in new[] { "Hovered", "Downloaded", "DownloadError", "OverTrigger", "OverDetail" })
        {
            // Each "Set" plus name message sets the animator bool of that same name.
            trigger.SendMessage("Set" + message, true);
            Assert.True(trigger.GetComponent<Animator>().GetBool(message));
        }
        // GazeOrHold takes a float, so it goes to a float parameter instead of a bool.
        trigger.SendMessage("SetGazeOrHold", 0.5f);
        Assert.Equal(0.5f, trigger.GetComponent<Animator>().GetFloat("GazeOrHold"));
    }

    [Fact]
    public void BoxColliderSizeFitsTheTextPlusMargin()
    {
        Run.Load("Test");
        GameObject text = new GameObject("Text");
        text.AddComponent<BoxColliderSize>();
        text.GetComponent<RectTransform>().rect = new Rect(0, 0, 200.7f, 50);
        text.GetComponent<BoxCollider>().size = new Vector3(1, 1, 5);
        Engine.Frame(Run.Frame);
        // Width 200.7 gives 240 and height 50 gives 90, so the fraction doesn't carry into the
        // size. The depth of 5 stays as it was.
        Assert.Equal("(240.0, 90.0, 5.0)", text.GetComponent<BoxCollider>().size.ToString());
    }

    [Fact]
    public void HeadTrackerTurnsTowardTheHeadAtThirtyDegreesASecond()
    {
        Run.Load("Test");
        GameObject eye = new GameObject("CenterEyeAnchor");
        eye.transform.SetParent(new GameObject("TrackingSpace").transform);
        // The rig, tracking space and eye chain is built because HeadTracker finds the eye through
        // these parents.
        eye.transform.parent.SetParent(new GameObject("OVRCameraRig").transform);
        eye.transform.rotation = Quaternion.Euler(0, 90, 0);
        GameObject links = new GameObject("Links");
        links.AddComponent<HeadTracker>();
        Run.Seconds(1);
        // At 30 degrees a second, one second covers about 30 of the 90 degrees to the eye.
        Assert.InRange(Quaternion.Angle(links.transform.rotation, Quaternion.identity), 29.5f, 30.5f);
        Run.Seconds(3);
        // Three more seconds cover the remaining 60 degrees, and the tracker ends within 0.1
        // degree of the eye.
        Assert.InRange(Quaternion.Angle(links.transform.rotation, eye.transform.rotation), 0, 0.1f);
    }
}
