/*
 * A virtual stick: its axis values are the finger's offset from where it touched down, over the
 * stick's radius, at most 1 each way.
 */
using UnityEngine;

/// <summary>
/// This component simulates a joystick on mobile devices.
/// </summary>
public class CNJoystick : CNAbstractController
{
    // The stick's radius in world units of the parent camera
    [SerializeField] [HideInInspector] private float _joystickRadius = 1f;

    /// <summary>
    /// The stick's radius in world units of the parent camera.
    /// </summary>
    public float JoystickRadius
    {
        get { return _joystickRadius; }
        set { _joystickRadius = value; }
    }

    /// <summary>
    /// Where the finger touched down.
    /// </summary>
    public Vector3 TouchDownPosition { get; set; }

    protected virtual void Update()
    {
        if (this.TweakIfNeeded()) return;

        Touch currentTouch;
        if (this.IsTouchCaptured(out currentTouch))
            this.TouchDownPosition = this.ParentCamera.ScreenToWorldPoint(currentTouch.position);
    }

    protected override void TweakControl(Vector2 touchPosition)
    {
        Vector3 offset = (this.ParentCamera.ScreenToWorldPoint(touchPosition) - this.TouchDownPosition) / this.JoystickRadius;
        this.CurrentAxisValues = new Vector2(Mathf.Clamp(offset.x, -1f, 1f), Mathf.Clamp(offset.y, -1f, 1f));
        this.OnControllerMoved(this.CurrentAxisValues);
    }
}
