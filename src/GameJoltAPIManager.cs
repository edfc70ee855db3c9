using UnityEngine;

/// <summary>
/// Lien avec le service de scores et de trophées de Game Jolt.
/// </summary>
public class GameJoltAPIManager : MonoBehaviour
{
	/// <summary>
	/// Une référence vers ce script.
	/// </summary>
	public static GameJoltAPIManager manager;
	/// <summary>
	/// Le nom de l'utilisateur connecté ; vide, le score est posté en invité.
	/// </summary>
	public string userName = string.Empty;

	void Awake()
	{
		manager = this;
	}

	/// <summary>
	/// Débloque le trophée.
	/// </summary>
	public void Achievement(int id)
	{
		GJAPI.Trophies.Add ((uint)id);
	}
}
