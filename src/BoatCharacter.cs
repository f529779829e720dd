/*
 * A Character asset, made from the editor's asset menu, holding the prefab Player spawns first.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu]
public class BoatCharacter : Character{
	public GameObject characterPrefab;
}
