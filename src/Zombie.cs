using UnityEngine;
using System.Collections;

/// <summary>
/// Gère l'état, le comportement et les action d'un zombie.
/// </summary>
public class Zombie : MonoBehaviour
{
	/// <summary>
	/// Les joueurs.
	/// </summary>
	GameObject[] players;
	/// <summary>
	///Le joueur le plus proche. 
	/// </summary>
	GameObject target;
	/// <summary>
	/// Le rigidbody du prefab.
	/// </summary>
	Rigidbody rigidbody;
	/// <summary>
	/// L'animator du prefab.
	/// </summary>
	Animator animator;
	/// <summary>
	/// La vitesse de déplacement du zombie en mètres par secondes.
	/// </summary>
	public float speed = 1.0f;
	/// <summary>
	/// Si il est vrai alors le zombie est mort sinon il est bien en vie
	/// </summary>
	public bool dead = false;
	/// <summary>
	/// La liste des prefabs de ragdoll. Un pour chaque partie du corps.
	/// </summary>
	public GameObject[] ragdolls;
	/// <summary>
	/// L'effet de sang.
	/// </summary>
	public GameObject bleedingEffect;
	/// <summary>
	/// La magnitude au delà de laquelle le zombie meurts.
	/// </summary>
	public float magnitudeCollisionKill = 5.0f;
	/// <summary>
	/// Initialisation des composants du zombie et démarage de la coroutine de sélection de cible.
	/// </summary>
	void Start()
	{
		rigidbody = GetComponent<Rigidbody> ();
		animator = GetComponent<Animator> ();
		//On récupère les joueurs.
		players = GameObject.FindGameObjectsWithTag ("Player");
		//On démarre la coroutine de sélection de cible.
		StartCoroutine (SelectTarget ());
	}

	/// <summary>
	/// Mise à jour à chaque image
	/// </summary>
	void Update ()
	{
		//On force le regard dans la direction du joueur.
		transform.SmoothLookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z), 10);
	}

	/// <summary>
	/// Mise à jour après un temps défini entre chaque frame de simulation.
	/// </summary>
	void FixedUpdate()
	{
		//On active l'animation de marche.
		animator.SetBool ("Walking", true);
		//On avance le rigidbody.
		rigidbody.MovePosition (rigidbody.position + (target.transform.position - transform.position).normalized * speed * Time.fixedDeltaTime);
	}

	/// <summary>
	/// Sélection de cible.
	/// </summary>
	IEnumerator SelectTarget()
	{
		//Le tant que le script est actif
		while (enabled) {
			//On détermine la distance jusqu'au première joueur.
			float distance = Vector3.Distance (transform.position, players [0].transform.position);
			//Si c'est inférieur à la distance du deuxième joueur
			if (distance < Vector3.Distance (transform.position, players [1].transform.position))
				//On sélectionne le premier joueur
				target = players [0];
			else
				//Sinon on sélectionne le deuxième.
				target = players [1];
			//On attends avant de recommencer
			yield return new WaitForSeconds (1.0f);
		}
	}
	/// <summary>
	/// Tue le zombie et disperse ses ragdolls.
	/// </summary>
	public void GetShot(Collision c)
	{
		//Si il n'est pas mort.
		if (!dead) {
			dead = true;
			//On récupère chaque ragdoll.
			foreach (GameObject ragdoll in ragdolls) {
				try {
					//Puis on s'assure de le supprimer après 2 secondes.
					Destroy (ragdoll, 2);
					//On lui change de layer
					ragdoll.layer = 9;
					//On le détache du zombie.
					ragdoll.transform.parent = null;
					//On active son collider.
					ragdoll.GetComponent<Collider> ().enabled = true;
					//On lui ajoute un rigidbody
					ragdoll.AddComponent<Rigidbody> ();
					//On lui ajoute une explosion de sang à sa position.
					(Instantiate (bleedingEffect, ragdoll.GetComponent<Collider> ().bounds.center, Quaternion.identity) as GameObject).transform.parent = ragdoll.transform;
					//On pousse le ragdoll dans la direction ou le zombie s'est fait tirer dessus.
					ragdoll.GetComponent<Rigidbody> ().AddForceAtPosition (-c.contacts [0].normal.normalized * 10+Vector3.one*Random.Range(0f,3f), c.contacts [0].point, ForceMode.Impulse);
				} catch(System.Exception) {

				}
			}
			//Et on détrui le zombie.
			Destroy (gameObject);
			ZombieSpawner.instance.ZombieDied ();
		}
	}
	/// <summary>
	/// Quand un zombie rentre en contact avec quelque chose.
	/// </summary>
	void OnCollisionEnter(Collision c)
	{
		//Si c'est un ragdoll
		if (c.gameObject.layer == 9) {
			//On vérifie la vélocité de l'impact.
			if (c.relativeVelocity.magnitude > magnitudeCollisionKill) {
				//Si elle est suffisante, on tue le zombie.
				GetShot (c);
			}
		}

	}

}
