/*
 * The base of the touch controls: a control takes the first touch that begins inside its own part
 * of the screen, follows that finger while it stays down and resets when it lifts.
 */
using System;
using UnityEngine;

/// <summary>
/// Common behaviour of the touch controls: touch capture, axis values and events.
/// </summary>
public abstract class CNAbstractController : MonoBehaviour
{
    // The part of the screen, in pixels, where a touch can be captured
    [SerializeField] [HideInInspector] private Rect _touchZone;

    // The finger followed while tweaking
    private int _capturedFingerId;

    ///////////////////////////////////////////////////////////////
    // GET / SET
    ///////////////////////////////////////////////////////////////

    /// <summary>
    /// The part of the screen, in pixels, where a touch can be captured.
    /// </summary>
    public Rect TouchZone
    {
        get { return _touchZone; }
        set { _touchZone = value; }
    }

    /// <summary>
    /// The camera of the controls, that maps the touches to world space.
    /// </summary>
    public Camera ParentCamera { get; set; }

    /// <summary>
    /// The published axis values.
    /// </summary>
    public Vector2 CurrentAxisValues { get; protected set; }

    /// <summary>
    /// True while a finger is captured.
    /// </summary>
    public bool IsCurrentlyTweaking { get; protected set; }

    /// <summary>
    /// Raised with the axis values when the control moves.
    /// </summary>
    public event Action<Vector2> ControllerMovedEvent;

    /// <summary>
    /// Raised when the captured finger lifts.
    /// </summary>
    public event Action FingerLiftedEvent;

    /// <summary>
    /// The axis value of "Horizontal" or "Vertical".
    /// </summary>
    public float GetAxis(string axisName)
    {
        return axisName == "Horizontal" ? CurrentAxisValues.x : CurrentAxisValues.y;
    }

    ///////////////////////////////////////////////////////////////
    // CONTROL
    ///////////////////////////////////////////////////////////////

    /// <summary>
    /// Follows the captured finger: true while it is down, after tweaking the control to it.
    /// </summary>
    protected bool TweakIfNeeded()
    {
        if (!IsCurrentlyTweaking)
            return false;

        foreach (Touch touch in Input.touches)
        {
            if (touch.fingerId != _capturedFingerId || touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                continue;
            TweakControl(touch.position);
            return true;
        }

        ResetControlState();
        return false;
    }

    /// <summary>
    /// Captures the first touch that begins inside the touch zone.
    /// </summary>
    protected bool IsTouchCaptured(out Touch capturedTouch)
    {
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase != TouchPhase.Began || !TouchZone.Contains(touch.position))
                continue;
            _capturedFingerId = touch.fingerId;
            IsCurrentlyTweaking = true;
            capturedTouch = touch;
            return true;
        }

        capturedTouch = default(Touch);
        return false;
    }

    protected virtual void ResetControlState()
    {
        IsCurrentlyTweaking = false;
        CurrentAxisValues = Vector2.zero;
        OnFingerLifted();
    }

    protected void OnControllerMoved(Vector2 axisValues)
    {
        if (ControllerMovedEvent != null)
            ControllerMovedEvent(axisValues);
    }

    protected void OnFingerLifted()
    {
        if (FingerLiftedEvent != null)
            FingerLiftedEvent();
    }

    /// <summary>
    /// Turns the captured finger's position into axis values.
    /// </summary>
    protected abstract void TweakControl(Vector2 touchPosition);
}
