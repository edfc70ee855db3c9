/*
 * Drives touch input through the fresh scene from SceneTest: each test sets Input.touches for one
 * frame at a time, runs Host.Frame, then checks the touchpads, joysticks, camera target, sound
 * pitch or killer volume. Finger, Touches and Pad build the inputs and pads the tests share.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TouchTests : SceneTest
{
	/// <summary>
	/// Always finger 1, so successive calls track one finger through its phases.
	/// </summary>
	static Touch Finger(TouchPhase phase, float x, float y) => new Touch { fingerId = 1, phase = phase, position = new Vector2(x, y) };

	/// <summary>
	/// With no arguments this reports no touches for a frame, which reads as the finger lifted.
	/// </summary>
	static void Touches(params Touch[] touches) => Hold(1, () => Input.touches = touches);

	static T Pad<T>() where T : CNTouchpad, new()
	{
		T pad = new GameObject("Pad").AddComponent<T>();
		pad.ParentCamera = TouchControls.instance.GetComponent<Camera>();
		// The zone spans x 0 to 400, so a touch at x 500 falls outside it.
		pad.TouchZone = new Rect(0, 0, 400, 480);
		return pad;
	}

	[Fact]
	public void TouchpadTurnsADragIntoAnAxis()
	{
		CNTouchpad pad = Pad<CNTouchpad>();
		List<Vector2> moves = new List<Vector2>();
		pad.ControllerMovedEvent += moves.Add;
		// Begins outside the zone, so the later move leaves the pad idle.
		Touches(Finger(TouchPhase.Began, 500, 100));
		Touches(Finger(TouchPhase.Moved, 530, 100));
		Assert.False(pad.IsCurrentlyTweaking);

		Touches(Finger(TouchPhase.Began, 100, 100));
		Touches(Finger(TouchPhase.Moved, 130, 100));
		// A 30-pixel drag to the right, normalized, gives (1, 0), and the event fires once with
		// it.
		Assert.Equal(new Vector2(1, 0), pad.CurrentAxisValues);
		Assert.Equal(new[] { new Vector2(1, 0) }, moves);

		pad.IsAlwaysNormalized = false;
		Touches(Finger(TouchPhase.Moved, 130, 148));
		Assert.Equal(new Vector2(0, 1), pad.CurrentAxisValues);
		Touches(Finger(TouchPhase.Ended, 130, 148));
		Assert.Equal(Vector2.zero, pad.CurrentAxisValues);
		Assert.False(pad.IsCurrentlyTweaking);
	}

	[Fact]
	public void ThrowableTouchpadCoastsAndSlowsAfterTheFingerLifts()
	{
		CNThrowableTouchpad pad = Pad<CNThrowableTouchpad>();
		Touches(Finger(TouchPhase.Began, 100, 100));
		Touches(Finger(TouchPhase.Moved, 130, 100));
		Assert.Equal(1f, pad.CurrentAxisValues.x, 4);
		// With no touches the axis shrinks by 0.9 per frame: 1, then 0.9, then 0.81.
		Touches();
		Assert.Equal(0.9f, pad.CurrentAxisValues.x, 4);
		Touches();
		Assert.Equal(0.81f, pad.CurrentAxisValues.x, 4);
		// After 32 more empty frames the axis is exactly zero.
		Hold(32, () => { });
		Assert.Equal(Vector2.zero, pad.CurrentAxisValues);
	}

	[Fact]
	public void JoysticksMoveAimAndShootTheTouchPlayer()
	{
		Controls player = PlayMulti()[0];
		CNJoystick left = TouchControls.leftJoystick, right = TouchControls.rightJoystick;
		Assert.Same(TouchControls.instance._leftJoystick, left);
		Assert.Same(TouchControls.instance._rightJoystick, right);
		Weapon weapon = player.GetComponentInChildren<Weapon>();
		Vector3 start = player.transform.position;

		// Finger 1 is on the left half and finger 2 on the right; finger 2's phase is the enum
		// default, Began.
		Touches(Finger(TouchPhase.Began, 200, 240), new Touch { fingerId = 2, position = new Vector2(600, 240) });
		Hold(20, () => Input.touches = new[] { Finger(TouchPhase.Moved, 300, 240), new Touch { fingerId = 2, phase = TouchPhase.Moved, position = new Vector2(600, 264) } });
		Assert.Equal(1, left.GetAxis("Horizontal"));
		// 24 pixels up against the 48 that read as full at 140 gives 0.5.
		Assert.Equal(0.5f, right.GetAxis("Vertical"), 4);
		Assert.True(player.transform.position.x > start.x + 1);
		Assert.True(player.troncHaut.forward.z > 0.99f);
		Assert.Equal(2, weapon.clips);

		// Finger 1 is no longer reported, so the left stick falls back to 0.
		Touches(new Touch { fingerId = 2, phase = TouchPhase.Moved, position = new Vector2(648, 240) });
		Assert.Equal(1, right.GetAxis("Horizontal"));
		Assert.Equal(0, left.GetAxis("Horizontal"));
		// Full right deflection takes clips from 2 to 1; the half deflection above did not.
		Assert.Equal(1, weapon.clips);
	}

	[Fact]
	public void CameraTargetIsOneAndKeepsThePlayersMiddleDepth()
	{
		CameraTarget second = new GameObject("Second").AddComponent<CameraTarget>();
		Host.Frame();
		// A second CameraTarget is gone after one frame and the first stays.
		Assert.True(second == null && CameraTarget.instance != null);

		Controls[] players = PlayMulti();
		players[0].transform.position = new Vector3(-3, 0, 4);
		players[1].transform.position = new Vector3(5, 0, 10);
		Host.Frame();
		// Only depth follows the players: z is (4 + 10) / 2 = 7, while x and y stay 0.
		Assert.Equal(new Vector3(0, 0, 7), CameraTarget.instance.transform.position);
	}

	[Fact]
	public void SoundsKeepTheirPitchTimesTheTimeScale()
	{
		Weapon weapon = PlayMulti()[0].GetComponentInChildren<Weapon>();
		AudioSource first = weapon.GetComponent<AudioSource>();
		Time.timeScale = 0.5f;
		Host.Frame();
		Assert.Equal(0.5f, first.pitch);
		AudioSource second = weapon.gameObject.AddComponent<AudioSource>();
		second.pitch = 0.8f;
		Host.Frame();
		Host.Frame();
		// 0.8 times the 0.5 time scale gives 0.4, for a source added after the scale changed.
		Assert.Equal(0.4f, second.pitch, 4);
		Time.timeScale = 1;
		Host.Frame();
		// Restoring the scale brings back 1 and 0.8, so each source's base pitch is kept rather
		// than compounded.
		Assert.Equal(1, first.pitch);
		Assert.Equal(0.8f, second.pitch, 4);
	}

	[Fact]
	public void KillerVolumeBringsFallenObjectsBackAndQualityIsSetToZero()
	{
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		// Layer 11 marks the object the volume leaves in place.
		GameObject fallen = new GameObject("Fallen"), ragdoll = new GameObject("Ragdoll") { layer = 11 };
		foreach (GameObject go in new[] { fallen, ragdoll })
		{
			go.AddComponent<Rigidbody>().useGravity = false;
			go.AddComponent<Collider>();
			go.transform.position = new Vector3(5, -8, 5);
		}
		Host.Frame();
		Assert.Equal(Vector3.zero, fallen.transform.position);
		Assert.Equal(new Vector3(5, -8, 5), ragdoll.transform.position);
	}
}
