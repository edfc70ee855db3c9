using UnityEngine;

/// <summary>
/// Dectruit un objet après sa durée de vie.
/// </summary>
public class Bleeding : MonoBehaviour 
{
	void Start()
	{
		//On le détruit après sa durée de vie x2.
		Destroy (gameObject, GetComponent<ParticleSystem> ().duration * 2);
	}
}
