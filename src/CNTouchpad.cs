/*
 * Turns a captured finger's drag into an axis value: each frame the touch is mapped to world
 * space, and its change since the last recorded position becomes the published move, optionally
 * reduced to a unit direction.
 */
using System;
using UnityEngine;

/// <summary>
/// This component simule a real touchpad on mobiles devices.
/// It publishes an axis value that can be retrieve with ConsistentInput.
/// </summary>
public class CNTouchpad : CNAbstractController
{
    // Authorize only normalized values or all values
    [SerializeField] [HideInInspector] private bool _isAlwaysNormalized = true;

    ///////////////////////////////////////////////////////////////
    // GET / SET
    ///////////////////////////////////////////////////////////////

    /// <summary>
    /// Authorize only normalized values or all values
    /// </summary>
    public bool IsAlwaysNormalized
    {
        get { return _isAlwaysNormalized; }
        set { _isAlwaysNormalized = value; }
    }

    /// <summary>
    /// Position of the finger during the previous frame.
    /// </summary>
    public Vector3 PreviousPosition { get; set; }

    ///////////////////////////////////////////////////////////////
    // UNITY METHODS
    ///////////////////////////////////////////////////////////////

    protected virtual void Update()
    {
        // When TweakIfNeeded returns true the frame ends here and PreviousPosition keeps its last
        // value.
        if(this.TweakIfNeeded()) return;

        Touch currentTouch;
        if (!this.IsTouchCaptured(out currentTouch))
            return;

        // Recording the touch gives TweakControl a starting point, so a later move is measured
        // from here rather than from a stale position.
        this.PreviousPosition = this.ParentCamera.ScreenToWorldPoint(currentTouch.position);
    }

    /////////////////////////////////////////////////////////
    // OVERRIDED METHODS
    /////////////////////////////////////////////////////////

    protected override void TweakControl(Vector2 touchPosition)
    {
        Vector3 newPosition = this.ParentCamera.ScreenToWorldPoint(touchPosition);
        Vector3 move = newPosition - this.PreviousPosition;

        // Normalized the coordinate
        if (this.IsAlwaysNormalized)
            move.Normalize();

        // Update the axis values
        this.CurrentAxisValues = move;
        this.OnControllerMoved(move);

        // Get the current position and store it for the next move
        this.PreviousPosition = newPosition;
    }
}
