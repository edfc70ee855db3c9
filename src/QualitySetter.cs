using UnityEngine;

/// <summary>
/// Résoud le problème du tremblottement du sol.
/// </summary>
public class QualitySetter : MonoBehaviour {

	// Use this for initialization
	void Start () {
		//Réglage de la qualiter d'une façon différente car le cube du sol est trop grand
		QualitySettings.SetQualityLevel (0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
