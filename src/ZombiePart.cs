using UnityEngine;
/// <summary>
/// Ajoute une déposition de sang sur le sol.
/// </summary>
public class ZombiePart : MonoBehaviour
{
	//Le prefab à instancier.
	public GameObject go;
	/// <summary>
	/// Quand une partie du zombie rentre en contact avec quelque chose.
	/// </summary>
	void OnCollisionEnter(Collision c)
	{
		//Si c'est le sol
		if (c.gameObject.layer == 8) {
			//On instantie un objet à la position d'impact.
			GameObject go = Instantiate (this.go, c.contacts [0].point, c.gameObject.transform.rotation) as GameObject;
			//On lui ajoute un peu de random
			go.transform.localScale = Vector3.one * Random.Range (0.75f, 1.2f);
			go.transform.localPosition += Vector3.back*0.15f ;
			go.transform.Rotate (Vector3.forward * Random.Range (0, 360), Space.Self);

			//On le détruit dans 2 secondes.
			Destroy (go, 2);
		}
	}
}
