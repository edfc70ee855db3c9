using UnityEngine;
using System.Collections;
/// <summary>
/// Fait spawn les zombies aléatoirement sur la carte à l'aide de pentacle.
/// </summary>
public class ZombieSpawner : MonoBehaviour {
	//La liste des zombies à fusiller
	public GameObject[] zombies;
	//La zone de spawn.
	Collider collider;
	//Le prefab du pentacle.
	public GameObject pentaclePrefab;

	/// <summary>
	/// Une référence vers ce script.
	/// </summary>
	public static ZombieSpawner instance;
	/// <summary>
	/// Le nombre de zombie tués
	/// </summary>
	public int zombiesKilled = 0;
	/// <summary>
	/// Le nombre de zombie en vie.
	/// </summary>
	int livingZombieCount = 0;

	/// <summary>
	/// La nombre de zombies maximum.
	/// </summary>
	public int maxZombies = 20;

	/// <summary>
	/// Initialisation de la collision et démarage de la coroutine de spawn.
	/// </summary>
	void Start () {
		instance = this;
		collider = GetComponent<Collider>();
		StartCoroutine (Spawn ());
	}

	/// <summary>
	/// Nombre de zombie pour déclencer un slowmo.
	/// </summary>
	public int zombieCombo = 7;
	/// <summary>
	/// Gère le combo de zombies.
	/// </summary>
	IEnumerator ComboManage(int currentZombiesKilled)
	{
		float startTime = Time.time;
		while (!isSlowMo && Time.time - startTime < 0.2f) {
			yield return null;
			if (zombiesKilled - currentZombiesKilled >= zombieCombo) {
				StartCoroutine (SlowMo ());
			}
		}
	}

	/// <summary>
	/// La durée de la transition de descente lors du Slow mo.
	/// </summary>
	float slowMoDecreaseSpeed = 0.25f;
	/// <summary>
	/// La durée de la transition de montée lors du Slow mo.
	/// </summary>
	float slowMoIncreaseSpeed = 1.0f;
	/// <summary>
	/// L'ampleur du ralentissement pendant le Slow mo. 
	/// </summary>
	float slowMoSpeed = 0.5f;
	/// <summary>
	/// La durée du pallier.
	/// </summary>
	float slowMoDuration = 3;
	/// <summary>
	/// Est actuellement en slow mo.
	/// </summary>
	bool isSlowMo = false;
	/// <summary>
	/// Coroutine de slowmo.
	/// </summary>
	IEnumerator SlowMo()
	{
		isSlowMo = true;
		Time.fixedDeltaTime = 0.01f;
		//Transition de descente
		float endTime = Time.realtimeSinceStartup + slowMoDecreaseSpeed;
		float startTime = Time.realtimeSinceStartup;
		float t;
		while (Time.realtimeSinceStartup < endTime) {
			t = Mathf.InverseLerp (startTime, endTime, Time.realtimeSinceStartup);
			Time.timeScale = Mathf.Lerp (1, slowMoSpeed, t);
			yield return null;
		}

		Time.timeScale=slowMoSpeed;
		//Pallier
		yield return new WaitForSeconds (slowMoDuration);
		//Transition de montée.
		endTime = Time.realtimeSinceStartup + slowMoIncreaseSpeed;
		startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < endTime) {
			t = Mathf.InverseLerp (startTime, endTime, Time.realtimeSinceStartup);
			Time.timeScale = Mathf.Lerp (slowMoSpeed, 1, t);
			yield return null;
		}
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;

		yield return new WaitForSeconds (5);
		isSlowMo = false;
	}
	/// <summary>
	/// Notifie la mort d'un zombie.
	/// </summary>
	public void ZombieDied()
	{
		//On décompte un nombre de zombie en vie
		livingZombieCount--;

		//On démarre la gestion du combo.
		StartCoroutine (ComboManage (zombiesKilled));
		//On ajoute 1 au nombre de zombies tués.
		zombiesKilled++;

		//On vérifie la distribution d'achievement.
		if (zombiesKilled >= 50)
			GameJoltAPIManager.manager.Achievement (19955);
		if (zombiesKilled >= 150)
			GameJoltAPIManager.manager.Achievement (19956);
		if (zombiesKilled >= 300) {
			GameJoltAPIManager.manager.Achievement (19957);
			if (Controls.multiplayer)
				GameJoltAPIManager.manager.Achievement (19960);
		}
	}
		
	/// <summary>
	/// Coroutine de spawn.
	/// </summary>
	IEnumerator Spawn()
	{
		//On attend le début de la partie,
		yield return new WaitForSeconds (5f);
		//Puis on spam le spawn selon un aléa jusqu'à la fin de la partie.
		while (true) {
			//Si le nombre maximum de zombies n'est pas atteint.
			if (livingZombieCount < maxZombies) {
				//On démarre le spawn.
				StartCoroutine (SpawnZombie ());
				//On indique le nouveau nombre de zombies.
				livingZombieCount++;
			}
			yield return new WaitForSeconds (Random.Range (0.2f, 0.3f));
		}
	}
	/// <summary>
	///Créer un zombie à une position aléatoire vers laquelle il se dirigéra. 
	/// </summary>
	IEnumerator SpawnZombie()
	{
		//On récupère une position aléatoire à l'intérieur de la collision.
		Vector3 position = Vector3.right * Random.Range (collider.bounds.min.x, collider.bounds.max.x)+Vector3.forward*Random.Range (collider.bounds.min.z, collider.bounds.max.z);
		//On instantie le pentacle.
		GameObject pentacle = Instantiate (pentaclePrefab, position + Vector3.up * 0.05f, Quaternion.Euler(Vector3.right*90)) as GameObject;
		//On lui ajoute une rotation aléatoire.
		pentacle.transform.Rotate (Vector3.up*Random.Range (0, 360), Space.World);

		Material pentacleMaterial = pentacle.GetComponent<Renderer> ().material;
		
		float endTime = Time.time + 0.5f;
		float startTime = Time.time;

		//Transition d'apparition
		while (Time.time <endTime) {
			float t = Mathf.InverseLerp (startTime, endTime,Time.time);
			pentacleMaterial.SetFloat ("_Cutoff", Mathf.Lerp (1, 0.1f, t));
			yield return null;
		}
	

		//On instantie le zombie sous terre puis on le fait monter lentement.
		GameObject zombie = Instantiate (zombies [Random.Range (0, zombies.Length)], position - Vector3.up*1.7f, Quaternion.identity) as GameObject;
		//On désactive le script pour éviter d'ajouter de la vélocité au rigidbody pendant la montée.
		zombie.GetComponent<Zombie> ().enabled = false;




		//Transition de montée
		endTime = Time.time + 0.5f;
		startTime = Time.time;
		while (Time.time < endTime && zombie!=null) {
			zombie.transform.position=Vector3.Lerp (position - Vector3.up*1.7f, position,Mathf.InverseLerp (startTime, endTime,Time.time));
			yield return null;
		}
		if (zombie != null) {
			//On s'assure que le zombie est où il faut aprés la périodes d'interpolation intense.
			zombie.transform.position = position;
			//On démarre la sélection de cible et le déplacement.
			zombie.GetComponent<Zombie> ().enabled = true;
		}
		endTime = Time.time + 0.5f;
		startTime = Time.time;
		
		//Transition de disparition
		while (Time.time <endTime) {
			float t = Mathf.InverseLerp (startTime, endTime,Time.time);
			pentacleMaterial.SetFloat ("_Cutoff", Mathf.Lerp (0.1f, 1, t));
			yield return null;
		}
		//On détruit le pentacle et son matériau pour libérer des ressources.
		Destroy (pentacle);
		Destroy (pentacleMaterial);
	}


}
