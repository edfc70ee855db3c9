using UnityEngine;
using System.Collections;
/// <summary>
/// Gère le comportement des armes.
/// </summary>
public class Weapon : MonoBehaviour
{
	/// <summary>
	/// Le prefab de la munition.
	/// </summary>
	public GameObject prefabBullet;
	/// <summary>
	/// Le du bruitage du tir.
	/// </summary>
	public AudioClip shootSound;
	/// <summary>
	/// Le son de rechargement.
	/// </summary>
	public AudioClip reloadSound;
	/// <summary>
	/// L'écart d'angle en degrés entre chaque balle.
	/// </summary>
	public float dispersion = 5.0f;
	/// <summary>
	/// Le nombre de tirs avant rechargement.
	/// </summary>
	public int clips = 2;
	/// <summary>
	/// Cooldown entre chaques tir.
	/// </summary>
	public float coolDown = 0.25f;
	/// <summary>
	/// Si c'est vrai alors le joueur a des munitions infinies.
	/// </summary>
	public static bool cheat = false;
	/// <summary>
	/// Permet la console d'activer les munitions.
	/// </summary>
	public void CheatCode() 
	{
		cheat = true;
	}
	/// <summary>
	/// Le temps du dernier tir.
	/// </summary>
	float lastTimeShot;
	/// <summary>
	/// Gère le comportement de l'arme avant le tir.
	/// </summary>
	public virtual void Shoot()
	{
		//S'il reste des tirs et que le cooldown est écoulé
		if (clips > 0 && lastTimeShot + coolDown<Time.time) {
			//On retient le temps du tir.
			lastTimeShot = Time.time;
			//On tire 5 balles en éventail, séparées de l'angle de dispersion.
			for (int i = -2; i < 3; i++) {
				//On instantie une munition.
				GameObject bullet = GameObject.Instantiate (prefabBullet);
				//On lui définis une position
				bullet.transform.position = transform.position + transform.forward * 0.2f;
				//On lui définis une rotation
				bullet.transform.rotation = Quaternion.LookRotation (transform.forward);
				//On ajoute la dispersion selon l'indice du tir.
				bullet.transform.Rotate (Vector3.up * (dispersion * i));
			}
			//On récupère la première audiosource disponible.
			AudioSource audio = GetAvailableAudio ();
			//On la configure pour lancer le tir
			audio.pitch = Random.Range (0.95f, 1.05f);
			audio.clip = shootSound;
			audio.volume = 0.5f;
			//On lance la lecture.
			audio.Play ();
			//On décompte le tir en cours
			clips--;
			//Si c'était la dernière
			if (clips == 0) {
				//on recharge.
				StartCoroutine (Reload ());
			}
		}
	}
	/// <summary>
	/// Récupère la prochaine audiosource disponible
	/// </summary>
	AudioSource GetAvailableAudio()
	{
		//On récupère tous les composants AudioSource
		AudioSource[] audios = gameObject.GetComponents<AudioSource>();
		//Pour chaque audioSource
		foreach (AudioSource a in audios) {
			//On teste si elle est déjà en cours de lecture.
			if (!a.isPlaying)
				//si l'audiosource n'est pas en cours de lecture
				return a;
		}
		//sinon on en crée une nouvelle pour empêcher le chevauchement des bruitages.
		return gameObject.AddComponent<AudioSource>();
	}
	/// <summary>
	/// gère le rechargement en munition.
	/// </summary>
	IEnumerator Reload()
	{
		if (!cheat) {
			//On attend la fin du bruitage du tir en cours pour démarrer l'animation de releoad
			yield return new WaitForSeconds (shootSound.length * 0.5f);
			//On récupère la prochaine audiosource dispponible.
			AudioSource audio = GetAvailableAudio ();
			//On défini le pitche
			audio.pitch = Random.Range (0.95f, 1.05f);
			//On défini le clip du reload
			audio.clip = reloadSound;
			//On définis le volume
			audio.volume = 0.75f;
			//On joue
			audio.Play ();
			//En attendant la fin du son
			yield return new WaitForSeconds (audio.clip.length / audio.pitch);
		}
		//Puis on remet les clips à 2
		clips = 2;
	}
}
