using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// Menu de démarrage du game.
/// </summary>
public class MainMenu : MonoBehaviour
{
	/// <summary>
	/// Le texte du bouton multi.
	/// </summary>
	public Text multiplayerText;
	/// <summary>
	/// Le bouton multi.
	/// </summary>
	public Button multiplayerButton;
	/// <summary>
	/// Le texte du bouton d'ad.
	/// </summary>
	public Text adText;
	/// <summary>
	/// Le bouton d'ad.
	/// </summary>
	public Button adButton;
	/// <summary>
	/// Le groupe à afficher avant l'intro.
	/// </summary>
	public GameObject groupAd;
	/// <summary>
	/// Le groupment des éléments du menu.
	/// </summary>
	public GameObject groupMenu;
	/// <summary>
	/// Les différentes positions de spawn.
	/// </summary>
	public Transform[] startPositions;
	/// <summary>
	/// Les prefabs des personnages masculin.
	/// </summary>
	public GameObject[] playersPrefabsM;
	/// <summary>
	/// Les prefabs des personnages feminin.
	/// </summary>
	public GameObject[] playersPrefabsF;
	/// <summary>
	/// Liste des éléments pour permettre la sélection du genre.
	/// </summary>
	public SwitchImage[] sexes;
	/// <summary>
	/// Le genre du joueur 1.
	/// </summary>
	public int P1sex;
	/// <summary>
	/// Le genre du joueur 2.
	/// </summary>
	public int P2sex = 1;
	/// <summary>
	/// L'intro qui suit la sélection du Player*.
	/// </summary>
	public Animator intro;
	/// <summary>
	/// Liste de références des joueurs.
	/// </summary>
	Controls[] players = new Controls[2];
	void Start()
	{
		//Désactivation du mode cheat.
		Weapon.cheat = false;
	}
	void Update()
	{
		//Remplace la fonction retour du os.
		if (Input.GetKeyDown (KeyCode.Escape))
			Application.Quit ();
	}

	/// <summary>
	/// Instantiate les joueurs à la position de départ et positionne le Groom et la Marié dans l'intro.
	/// </summary>
	void InstantiatePlayers()
	{
		//On récupère le genre des joueurs.
		P1sex = sexes [0].getSex ();
		P2sex = sexes [1].getSex ();
		//On indique un prefab random pour le joueur 1
		int randomPlayer1 =0;
		//Si le joueur 1 est de sex masculin
		if (P1sex==0) {
			//On défini un prefab aléatoire
			randomPlayer1 =Random.Range(0,playersPrefabsM.Length);
			//On instantie le prefab pour P1 à sa position et orientation.
			players[0]=(Instantiate(playersPrefabsM[randomPlayer1],startPositions[0].position,startPositions[0].rotation) as GameObject).GetComponent<Controls>();
		} else {
			//Même chose si il est de sex féminin.
			randomPlayer1 =Random.Range(0,playersPrefabsF.Length);
			players[0]=(Instantiate(playersPrefabsF[randomPlayer1],startPositions[0].position,startPositions[0].rotation) as GameObject).GetComponent<Controls>();
		}

		//On indique un prefab random pour le joueur 2
		int randomPlayer2 =0;
		//Si le joueur 2 est de sex masculin
		if (P2sex==0) {
			//On défini un prefab aléatoire différent de celui de P1 dans le meme sex
			do {
				randomPlayer2 =Random.Range(0,playersPrefabsM.Length);
			} while(P1sex==P2sex && randomPlayer1==randomPlayer2);
			//On instantie le prefab pour P2 à sa position et orientation.
			players[1]= (Instantiate(playersPrefabsM[randomPlayer2],startPositions[1].position,startPositions[1].rotation) as GameObject).GetComponent<Controls>();
		} else {
			//Même chose si il est de sex féminin.
			do {
				randomPlayer2 =Random.Range(0,playersPrefabsF.Length);
			} while(P1sex==P2sex && randomPlayer1==randomPlayer2);
			players[1]= (Instantiate(playersPrefabsF[randomPlayer2],startPositions[1].position,startPositions[1].rotation) as GameObject).GetComponent<Controls>();
		}

		//On désactive les prefabs des joueurs
		players [0].gameObject.SetActive (false);
		players [0].id = 0;//On indique un ID à chacun
		players [1].gameObject.SetActive (false);
		players [1].id = 1;

		//On informe la caméra de qui à suivre
		CameraTarget.instance.players [0] = players [0].gameObject;
		CameraTarget.instance.players [1] = players [1].gameObject;

		//On fourni également à l'intro les prefab des joueurs pour l'animation à venir.
		Intro intro = this.intro.gameObject.GetComponent<Intro>();
		intro.toEnable [0] = players [0].gameObject;
		intro.toEnable [1] = players [1].gameObject;

		//On créer une copie du joueur 1 pour strip son scrip de control et son arme
		GameObject newMarie = Instantiate (players[0].gameObject,intro.marie.position, intro.marie.rotation) as GameObject;
		newMarie.SetActive (true);
		newMarie.name = "Marié";//On le renomme en marié.
		Destroy (newMarie.GetComponent<Controls> ());//On supprime son script de controle
		Destroy (newMarie.GetComponentInChildren<Weapon> ().gameObject);//On supprime son arme
		Destroy (newMarie.GetComponent<Animator> ());//On supprime son animator pour pas avoir de conflit avec le script d'animation de l'intro.
		newMarie.transform.parent = intro.marie.transform.parent;
		Destroy (intro.marie.gameObject);

		//On fait pareil avec le joueur 2.
		newMarie = Instantiate (players[1].gameObject,intro.mariee.position, intro.mariee.rotation) as GameObject;
		newMarie.SetActive (true);
		newMarie.name = "Mariée";
		Destroy (newMarie.GetComponent<Controls> ());
		Destroy (newMarie.GetComponentInChildren<Weapon> ().gameObject);
		Destroy (newMarie.GetComponent<Animator> ());
		newMarie.transform.parent = intro.mariee.transform.parent;
		Destroy (intro.mariee.gameObject);

	}

	/// <summary>
	/// Lancement de partie en solo ou envoie dans la pub pour avoir des munition infinies.
	/// </summary>
	public void Solo(bool ad=false)
	{
		Debug.Log ("play");
		//Si on n'est pas demandé à regarder la pub.
		if (!ad) {
			//On Instantie les joueurs à la position de début
			InstantiatePlayers ();
			//On rebind l'animator de l'intro pour lui permettre d'accéder aux mariés.
			intro.Rebind ();
			//On dis au jeu que nous somme en solo.
			Controls.multiplayer = false;
			//On défini le joueur 1 en control Tactile et le joueur 2 en AI.
			players [0].controls = Controls.ControlsMode.Tactile;
			players [1].controls = Controls.ControlsMode.AI;
			//On active le l'intro.
			intro.enabled = true;
			//On désactive le menu.
			gameObject.SetActive (false);
		} else {
			//Si on avait demandé la pub, on enleve le menu pour afficher la pub.
			groupMenu.SetActive (false);
			groupAd.SetActive (true);
		}
	}
	/// <summary>
	/// Lancement de partie en multijoueur
	/// </summary>
	public void Multi()
	{
		//On Instantie les joueurs à la position de début
		InstantiatePlayers ();
		//On rebind l'animator de l'intro pour lui permettre d'accéder aux mariés.
		intro.Rebind ();
		//Si l'on a déjà joué en coopération, on débloque un achievement.
		if (Controls.multiplayer) {
			GameJoltAPIManager.manager.Achievement (19958);
		}
		//On active le mode multi.
		Controls.multiplayer = true;
		//On fait prendre la manette au joueur 2.
		players [1].controls = Controls.ControlsMode.Controller;
		//On fait prendre en main le pc au joueur 1
		players [0].controls = Controls.ControlsMode.Tactile;
		//On active l'intro.
		intro.enabled = true;
		//On désactive le menu.
		gameObject.SetActive (false);
	}
	/// <summary>
	/// Ad~
	/// </summary>
	public void Ad()
	{
		//On lance l'ad ~
		StartCoroutine (ShowAd ());
	}
	/// <summary>
	/// Montage de la pub~
	/// </summary>
	IEnumerator ShowAd()
	{
		//On règle le niveau de debug de la pub.
		Advertisement.debugLevel = Advertisement.DebugLevel.NONE;
		//On initialise cette dernière.
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		//On met un message sur la pub
		adText.text = "Loading Ad...";
		//Et on lock le bouton d'ad en attendant.
		adButton.interactable = false;

		//On attend que la pub soit prête.
		while (!Advertisement.isReady ())
			yield return null;
		//On défini une callback pour catcher le résultat de la pub.
		ShowOptions opt = new ShowOptions ();
		opt.resultCallback += ShowAdResult;
		//On fait passer la pub.
		Advertisement.Show ("rewardedVideoZone", opt);
	}
	/// <summary>
	/// On récupère le résultat de la pub.
	/// </summary>
	void ShowAdResult(ShowResult result)
	{
		//Si la pub' est finie
		if (result == ShowResult.Finished) {
			//On active les munitions infinies puis on lance la partie.
			Weapon.cheat = true;
			Solo (false);
		}
		//Si il y a eu une erreur
		else if (result == ShowResult.Failed) {
			adText.text = "Failed";
			adButton.interactable = true;
		} else if (result == ShowResult.Skipped) {
			//Sinon si on a skip la pub on réactive le bouton.
			adButton.interactable = true;
			adText.text="Ad skipped.\nEarn\n<b><i>infinite ammo</i></b>\nby watching an ad ?";
		}
	}
	/// <summary>
	/// Ouvre le site du studio. 
	/// </summary>
	public void Site()
	{
		Application.OpenURL ("http://www.daldaria.com");
	}
}
