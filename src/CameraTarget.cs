/*
 * Keeps a single target object on the z axis at the two players' midpoint depth, updating in the
 * editor as well as in play.
 */
using UnityEngine;

/// <summary>
/// This component attached to an asset is responsible of the camera target behaviour.
/// It computes a position between two gameObject during play mode and in editor mode, too.
/// </summary>
[ExecuteInEditMode]
public class CameraTarget : MonoBehaviour
{
	public GameObject[] players;
    // Singleton
    public static CameraTarget instance;

    ///////////////////////////////////////////////////////////////
    // UNITY METHODS
    ///////////////////////////////////////////////////////////////

    void Start()
    {
        if (instance == null)
            CameraTarget.instance = this;
        else
            Destroy(this.gameObject);
    }
	
	void Update()
    {
	    if (players[0] != null && players[1] != null)
        {
            // Only depth follows: players at z 4 and 10 put the target at (0,0,7), with x and y
            // always zero.
            this.transform.position = Vector3.forward * ((players[0].transform.position + players[1].transform.position) * 0.5f).z;
        }
	}
}
