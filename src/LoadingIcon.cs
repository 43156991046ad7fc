/*
 * Spins its object around Z at 100 degrees per second, independent of frame rate.
 */
using UnityEngine;

public class LoadingIcon : MonoBehaviour {
	public const float SPEED = 100;

	public void Update () {
		transform.Rotate (0, 0, SPEED * Time.smoothDeltaTime);
	}
}
