using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Interface de la partie : les barres de vie des joueurs et le panneau du score.
/// </summary>
public class UI : MonoBehaviour
{
	/// <summary>
	/// Une référence vers ce script.
	/// </summary>
	public static UI instance;
	/// <summary>
	/// La barre de vie de chaque joueur, ancrée à sa position.
	/// </summary>
	public RectTransform[] pv;
	/// <summary>
	/// Le remplissage de chaque barre de vie.
	/// </summary>
	public Image[] pvFill;
	/// <summary>
	/// Le panneau du score.
	/// </summary>
	public GameObject scorePanel;
	/// <summary>
	/// Le texte du score.
	/// </summary>
	public Text scoreText;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Affiche le score : les zombies tués et le joueur tombé.
	/// </summary>
	public void ShowScore(string gender)
	{
		scorePanel.SetActive (true);
		scoreText.text = ZombieSpawner.instance.zombiesKilled + " zombies killed\nThe " + gender + " fell";
	}
}
