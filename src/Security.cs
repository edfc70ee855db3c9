using UnityEngine;

/// <summary>
/// Remet les objets tombés en dehors de la map sur celles-ci
/// </summary>
public class Security : MonoBehaviour
{
	/// <summary>
	/// Téléporte le collider au centre du monde quand il est dépassé.
	/// </summary>
	void OnTriggerEnter(Collider c)
	{
		//Vu que le killer volume à ses bords dans le sol pour ne pas tuer pendant le jeu, on exclu le ragdoll.
		if (c.gameObject.layer != 11)
			c.transform.position = Vector3.zero;
	}
}
