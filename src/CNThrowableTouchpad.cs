/*
 * Makes a flick keep coasting after the finger lifts: each frame the last axis value is scaled by
 * SpeedDecay and republished until it snaps to zero.
 */
using UnityEngine;

/// <summary>
/// This component simulate the throw behaviour on mobile touchpads.
/// </summary>
public class CNThrowableTouchpad : CNTouchpad
{
    // speed decay.
    [SerializeField] [HideInInspector] private float _speedDecay = 0.9f;

    ///////////////////////////////////////////////////////////////
    // GET / SET
    ///////////////////////////////////////////////////////////////

    /// <summary>
    /// Speed decay (between 0 and 1).
    /// </summary>
    public float SpeedDecay
    {
        get { return _speedDecay; }
        set { _speedDecay = value; }
    }

    ///////////////////////////////////////////////////////////////
    // OVERRIDED METHODS
    ///////////////////////////////////////////////////////////////

    protected override void ResetControlState()
    {
        IsCurrentlyTweaking = false;
        // CurrentAxisValues is left as is, so Update keeps coasting on the last move.
        this.OnFingerLifted();
    }

    protected override void Update()
    {
        base.Update();

        // While the finger is down the drag value is published as is.
        if (this.IsCurrentlyTweaking)
            return;

        // Squared length 0.001 means a length of about 0.03; at decay 0.9 a unit value gets there
        // in about 33 frames.
        if (this.CurrentAxisValues.sqrMagnitude <= 0.001f)
        {
            this.CurrentAxisValues = Vector2.zero;
            return;
        }

        this.CurrentAxisValues *= this.SpeedDecay;
        this.OnControllerMoved(this.CurrentAxisValues);
    }
}
