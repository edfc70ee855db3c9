using UnityEngine;

/// <summary>
/// Extensions du transform.
/// </summary>
public static class TransformExtensions
{
	/// <summary>
	/// Tourne le transform vers le point, de speed x deltaTime à chaque appel.
	/// </summary>
	public static void SmoothLookAt(this Transform transform, Vector3 point, float speed)
	{
		transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (point - transform.position), speed * Time.deltaTime);
	}
}
