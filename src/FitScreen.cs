/*
 * Sets the orthographic camera's half-height so the visible width is withToFit units.
 */
using UnityEngine;

public class FitScreen : MonoBehaviour {
	public float withToFit = 6f;

	void Start () {
		// For example, 6 units on a 1080 by 1920 screen gives 6 * 1920 / 1080 * 0.5, which is
		// about 5.33.
		transform.GetComponent<Camera>().orthographicSize = withToFit * Screen.height / Screen.width * 0.5f;
	}
}
