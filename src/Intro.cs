using UnityEngine;

/// <summary>
/// Cinématique du début de partie.
/// </summary>
public class Intro : MonoBehaviour 
{
	/// <summary>
	/// Liste des invités.
	/// </summary>
	public Invite[] invites;
	/// <summary>
	/// UI.
	/// </summary>
	public Canvas canvas;
	/// <summary>
	/// Spawner de ZOMBIES.
	/// </summary>
	public ZombieSpawner zombieSpawner;
	/// <summary>
	/// Les éléments à activer.
	/// </summary>
	public GameObject[] toEnable;
	/// <summary>
	/// Les éléments à désactiver.
	/// </summary>
	public GameObject[] toDisable;
	/// <summary>
	/// La musique à activer à la fin de l'intro.
	/// </summary>
	public AudioSource music;
	/// <summary>
	/// Le transform du marié.
	/// </summary>
	public Transform marie;
	/// <summary>
	/// Le transform de la mariée.
	/// </summary>
	public Transform mariee;
	// Use this for initialization
	void Start () 
	{
		canvas.enabled = false;
		zombieSpawner.enabled = false;
	}
	//Configuration de la musique.
	public void SwitchMusic()
	{
		music.enabled = true;
		GetComponent<AudioSource> ().enabled = false;
	}
	/// <summary>
	/// Transforme les invités en zombies.
	/// </summary>
	public void TurnToZombies()
	{
		//Pour chaque invité.
		foreach (Invite i in invites) {
			//On le transforme.
			i.Turn ();
		}
	}
	/// <summary>
	/// Début de partie.
	/// </summary>
	public void StartGame()
	{
		canvas.enabled = true;
		zombieSpawner.enabled = true;
		foreach (Invite i in invites) {
			i.Enable ();
		}
		foreach (GameObject go in toEnable)
			go.SetActive (true);
		foreach (GameObject go in toDisable)
			go.SetActive (false);
	}

}
