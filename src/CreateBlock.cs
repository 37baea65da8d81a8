/*
 * A component that deletes itself from its GameObject as soon as Start runs.
 */
using UnityEngine;

public class CreateBlock : MonoBehaviour {
	void Start () {
		Destroy(this);
	}
}
