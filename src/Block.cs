/*
 * Destroys its own GameObject whenever this component becomes disabled.
 */
using UnityEngine;

public class Block : MonoBehaviour {
    void OnDisable() {
        Destroy (gameObject);
    }
}
