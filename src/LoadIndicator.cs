/*
 * Turns its object by -degreesPerSecond about z each second, frame by frame.
 */
using UnityEngine;

// Spins while shown.
public class LoadIndicator : MonoBehaviour {
	public float degreesPerSecond = 360;

	void Update()
	{
		transform.Rotate(0, 0, -degreesPerSecond * Time.deltaTime);
	}
}
