using UnityEngine;

/// <summary>
/// Garde une trace des deux joystick en vie.
/// </summary>
public class TouchControls : MonoBehaviour {
	//Une référence à ce script.
	public static TouchControls instance;
	//Les joystick du prefab.
	public CNJoystick _leftJoystick;
	public CNJoystick _rightJoystick;
	
	public static CNJoystick leftJoystick;
	public static CNJoystick rightJoystick;
	

	void Awake()
	{
		//On affecte chaque joystick dans une variable static pour y accéder plus facilement.
		instance = this;
		leftJoystick = _leftJoystick;
		rightJoystick = _rightJoystick;
	}
}
