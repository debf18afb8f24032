// Stand-in for FingerGestures (global namespace), written from MapMove.cs's calls only: a DragRecognizer and a
// FingerDownDetector on the same object raise OnGesture(DragGesture) / OnFingerDown(FingerDownEvent).
// Host side: the player raises them with DragRecognizer.Raise(...) and FingerDownDetector.Raise(...).
using System;
using UnityEngine;

public enum GestureRecognitionState
{
    Started,
    InProgress,
    Ended,
}

public class DragGesture
{
    public GestureRecognitionState State { get; internal set; }
    /// <summary>Screen movement since the previous drag event.</summary>
    public Vector2 DeltaMove { get; internal set; }
    /// <summary>Current screen position.</summary>
    public Vector2 Position { get; internal set; }
}

public class FingerDownEvent
{
    /// <summary>Screen position of the touch.</summary>
    public Vector2 Position { get; internal set; }
}

public class DragRecognizer : MonoBehaviour
{
    public event Action<DragGesture> OnGesture;

    /// <summary>Host side: one drag event (Started, then InProgress steps, then Ended), if the object is active.</summary>
    public void Raise(GestureRecognitionState state, Vector2 position, Vector2 deltaMove)
    {
        if (!gameObject.activeInHierarchy || OnGesture == null) return;
        DragGesture g = new DragGesture();
        g.State = state;
        g.Position = position;
        g.DeltaMove = deltaMove;
        OnGesture(g);
    }
}

public class FingerDownDetector : MonoBehaviour
{
    public event Action<FingerDownEvent> OnFingerDown;

    /// <summary>Host side: a finger touches the screen at 'position', if the object is active.</summary>
    public void Raise(Vector2 position)
    {
        if (!gameObject.activeInHierarchy || OnFingerDown == null) return;
        FingerDownEvent e = new FingerDownEvent();
        e.Position = position;
        OnFingerDown(e);
    }
}
