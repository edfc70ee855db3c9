using UnityEngine;
/// <summary>
/// Permet d'activer des composants et de créer le zombimariage.
/// </summary>
public class Invite : MonoBehaviour 
{
	//Script du zombie.
	public Zombie zombie;
	/// <summary>
	/// Créer le zombimariage et enleve les imposteurs.
	/// </summary>
	public void Turn()
	{
		//On détache le zombie.
		zombie.transform.parent = null;
		//On désactive l'objet contenant ce script.
		gameObject.SetActive (false);
		//On active le zombie.
		zombie.gameObject.SetActive (true);
	}
	//Activation des composants.
	public void Enable()
	{
		zombie.enabled = true;
		Destroy (gameObject);
	}
}
