using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Permet de switch l'image d'un bouton pour notifier du genre.
/// </summary>
public class SwitchImage : MonoBehaviour 
{
	/// <summary>
	/// Image de garcon.
	/// </summary>
	public Sprite sprite1;
	/// <summary>
	/// Image de fille.
	/// </summary>
	public Sprite sprite2;

	/// <summary>
	/// Switch les image.
	/// </summary>
	public void Next()
	{
		GetComponent<Image> ().sprite = GetComponent<Image> ().sprite == sprite1 ? sprite2 : sprite1;
	}
	/// <summary>
	/// Récupère l'état.
	/// </summary>
	public int getSex()
	{
		return GetComponent<Image> ().sprite == sprite1 ? 0 : 1;
	}
}
