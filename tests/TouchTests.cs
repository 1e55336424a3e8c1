/*
 * Tests the camera's touch manager, which casts each touch into the scene and sends touch messages
 * to the objects it hits. Two Receptor boxes sit at x = -3 and x = 3, each 2 wide, so x = 0 hits
 * nothing. Each test feeds one frame of touches at a time through Frame and compares the messages
 * each box received in that frame. The getTouchesInfo accessors expose the per-finger slot state,
 * and the on-screen overlay is read back from console output.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Records the touch messages that CameraTo3D sends to its object.</summary>
public class Receptor : MonoBehaviour
{
    /// <summary>
    /// Each entry is the message name followed by the finger id, so "Down0" means OnTouchDown for
    /// finger 0.
    /// </summary>
    public List<string> received = new List<string>();

    void OnTouchDown(int finger) { received.Add("Down" + finger); }
    void OnTouchDrag(int finger) { received.Add("Drag" + finger); }
    void OnTouchExit(int finger) { received.Add("Exit" + finger); }
    void OnTouchEnter(int finger) { received.Add("Enter" + finger); }
    void OnTouchOver(int finger) { received.Add("Over" + finger); }
    void OnTouchUp(int finger) { received.Add("Up" + finger); }
}

/// <summary>The touch manager on the main camera, with two boxes in front of it.</summary>
public class TouchTests
{
    Camera camera;
    CameraTo3D touches;
    Receptor a;
    Receptor b;

    public TouchTests()
    {
        // xUnit makes a new instance for every test, so each test starts from a reset host with
        // fresh boxes.
        Host.Reset(1);
        GameObject cam = Scenes.Camera(false);
        camera = cam.GetComponent<Camera>();
        touches = cam.GetComponent<CameraTo3D>();
        a = Box("A", -3);
        b = Box("B", 3);
    }

    static Receptor Box(string name, float x)
    {
        GameObject box = Scenes.Obj(name, x, 0);
        box.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        return box.AddComponent<Receptor>();
    }

    Touch At(int finger, float x, TouchPhase phase)
    {
        // The world point is at y = 0.5 in the plane z = 0 and is projected to the screen, so x
        // picks which box, if any, the touch ray hits.
        return new Touch { fingerId = finger, position = camera.WorldToScreenPoint(new Vector3(x, 0.5f, 0)), phase = phase };
    }

    /// <summary>One frame with these touches; returns what each box received in it.</summary>
    string Frame(params Touch[] current)
    {
        // Clearing first makes the result hold only the messages sent during this one frame.
        a.received.Clear();
        b.received.Clear();
        Input.SetTouches(current);
        Host.Frame();
        return "A:" + string.Join(",", a.received) + " B:" + string.Join(",", b.received);
    }

    [Fact]
    public void AFingerDownDragOffOntoAnotherBackAndUpSendsEachMessageToTheRightObject()
    {
        Assert.Equal("A:Down0 B:", Frame(At(0, -3, TouchPhase.Began)));
        Assert.Equal("A:Drag0 B:", Frame(At(0, -3, TouchPhase.Moved)));
        // Moving off A into empty space gives A an Exit; coming back onto A, the object first
        // touched, gives Enter.
        Assert.Equal("A:Exit0 B:", Frame(At(0, 0, TouchPhase.Moved)));
        Assert.Equal("A:Enter0 B:", Frame(At(0, -3, TouchPhase.Moved)));
        // A Stationary touch that now lies over B still counts as leaving A, and B hears nothing
        // until the next move, when it gets Over rather than Enter because it was not the first
        // object hit.
        Assert.Equal("A:Exit0 B:", Frame(At(0, 3, TouchPhase.Stationary)));
        Assert.Equal("A: B:Over0", Frame(At(0, 3.5f, TouchPhase.Moved)));

        Assert.True(touches.getTouchesInfo_enabled(0) && touches.getTouchesInfo_hitState(0) && touches.getTouchesInfo_firstHit(0));
        Assert.Same(a.gameObject, touches.getTouchesInfo_firstHitObject(0));
        Assert.Same(b.gameObject, touches.getTouchesInfo_actualHitObject(0));
        Assert.Equal(At(0, 3.5f, TouchPhase.Moved).position.x, touches.getTouchesInfo_touchPosition2D(0).x);
        // The hit is on B's front face at z = -1, whose normal points back toward the camera along
        // -z; the reported distance to it is 9.
        Assert.True((touches.getTouchesInfo_touchPosition3D(0) - new Vector3(3.5f, 0.5f, -1)).magnitude < 0.001f);
        Assert.Equal(new Vector3(0, 0, -1), touches.getTouchesInfo_touchPosition3DNormal(0));
        Assert.Equal(9, touches.getTouchesInfo_distancia(0), 3);
        Assert.Equal(TouchPhase.Moved, touches.getTouchesInfo_touchPhase(0));

        Assert.Equal("A:Enter0 B:", Frame(At(0, -3, TouchPhase.Moved)));
        Assert.Equal("A:Up0 B:", Frame(At(0, -3, TouchPhase.Ended)));
        // A frame with no touches after Up clears the slot: enabled goes false and the first hit
        // object is dropped.
        Frame();
        Assert.False(touches.getTouchesInfo_enabled(0));
        Assert.Null(touches.getTouchesInfo_firstHitObject(0));

        // With sending off, touches on and off A produce no messages at all.
        touches.enableMessagesSending(false);
        Assert.Equal("A: B:", Frame(At(0, -3, TouchPhase.Began)));
        Assert.Equal("A: B:", Frame(At(0, 0, TouchPhase.Moved)));
    }

    [Fact]
    public void TwoFingersKeepTheirOwnSlotsWhenOneLiftsAsTheOtherComesDown()
    {
        Assert.Equal("A: B:Down1", Frame(At(1, 3, TouchPhase.Began)));
        // Slots follow the finger id, so finger 1 lifting and finger 0 landing in the same frame
        // each send their own message; a later Stationary touch on A is reported as Drag.
        Assert.Equal("A:Down0 B:Up1", Frame(At(1, 3, TouchPhase.Ended), At(0, -3, TouchPhase.Began)));
        Assert.Equal("A:Drag0 B:", Frame(At(0, -3, TouchPhase.Stationary)));
        Assert.Same(a.gameObject, touches.getTouchesInfo_firstHitObject(0));
        Assert.False(touches.getTouchesInfo_enabled(1));

        Assert.Equal("A:Drag0 B:Down1", Frame(At(0, -3, TouchPhase.Moved), At(1, 3, TouchPhase.Began)));
        Assert.Equal("A:Up0 B:Drag1", Frame(At(0, -3, TouchPhase.Ended), At(1, 3, TouchPhase.Moved)));
        Frame(At(1, 3, TouchPhase.Moved));
        Assert.False(touches.getTouchesInfo_enabled(0));
        Assert.Same(b.gameObject, touches.getTouchesInfo_firstHitObject(1));
    }

    [Fact]
    public void TheSixthSlotIsClearedWhenItsFingerLiftsAndAFingerBeyondTheSlotsIsPassedOver()
    {
        // Finger 6 gets no message while finger 0 beside it works; finger 5, the sixth slot, is
        // tracked and is cleared once its finger lifts.
        Assert.Equal("A:Down0 B:", Frame(At(6, 3, TouchPhase.Began), At(0, -3, TouchPhase.Began)));
        Assert.Equal("A:Up0 B:", Frame(At(6, 3, TouchPhase.Ended), At(0, -3, TouchPhase.Ended)));
        Assert.Equal("A:Down5 B:", Frame(At(5, -3, TouchPhase.Began)));
        Assert.Equal("A:Up5 B:", Frame(At(5, -3, TouchPhase.Ended)));
        Frame();
        Assert.False(touches.getTouchesInfo_enabled(5));
        Assert.Null(touches.getTouchesInfo_firstHitObject(5));
    }

    [Fact]
    public void TheOverlayShowsTheMeanFpsInItsColourBandAndTheTouchRows()
    {
        touches.showGameInfo = true;
        touches.showTouchesInfo = true;
        var output = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(output);
        try
        {
            // Each step is run for half a second, giving a mean of 1/step: 0.02 s is 50 FPS, 0.05
            // s is 20 and 0.2 s is 5.
            foreach (float step in new[] { 0.02f, 0.05f, 0.2f })
                for (float t = 0; t < 0.5f; t += step)
                    Host.Frame(step);
            Frame(At(0, -3, TouchPhase.Began));
        }
        finally
        {
            System.Console.SetOut(console);
        }
        string text = output.ToString();
        Assert.Contains("FPS: 50.00 FPS", text);
        Assert.Contains("FPS: 20.00 FPS", text);
        Assert.Contains("FPS: 5.00 FPS", text);
        // The last frames ran at 5 FPS, so the colour left set for the FPS line is red.
        Assert.Equal(Color.red, GUI.color);
        Assert.Contains("touchCount: 1", text);
        Assert.Contains("Enabled (True) hitState: (True) firstHit: (True)", text);
    }
}
