/*
 * Holds the prefab that Player spawns as the second object.
 */
using UnityEngine;

public class SecondCar : MonoBehaviour {
	public GameObject secondCar;
}
