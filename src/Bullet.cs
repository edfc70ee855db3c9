using UnityEngine;
/// <summary>
/// Mouvement et comportement d'une munition.
/// </summary>
public class Bullet : MonoBehaviour 
{
	/// <summary>
	/// Le rigidbody du prefab.
	/// </summary>
	Rigidbody rigidbody;
	/// <summary>
	/// La vitesse de déplacement en m/s.
	/// </summary>
	public float speed = 20.0f;
	// Use this for initialization
	void Start () 
	{
		rigidbody = gameObject.GetComponent<Rigidbody>();
		//On détruit la munition au bout de 2 secondes.
		Destroy (gameObject, 2);
	}
	/// <summary>
	/// Mouvement du rigidbody du prefab.
	/// </summary>
	void FixedUpdate()
	{
		rigidbody.MovePosition (rigidbody.position + transform.forward * Time.fixedDeltaTime * speed);
	}
	/// <summary>
	/// Si la munition touche un objet.
	/// </summary>
	void OnCollisionEnter(Collision c)
	{
		//On récupère le script de zombie
		Zombie zombie = c.gameObject.GetComponent<Zombie> ();
		//Si l'objet n'est pas null alors c'est un zombie.
		if (zombie != null) {
			//On le tue
			zombie.GetShot (c);
		} else {
			//Sinon on vérifie si qu'on a pas touché le joueur.
			Controls player = c.gameObject.GetComponent<Controls> ();
			//Si un script de contrôles à été trouvé, c'est un joueur
			if (player != null) {
				//On le blesse.
				player.PV-=1.45f;
			}
		}
		//On détruit la la munition.
		Destroy (gameObject);
	}
}
