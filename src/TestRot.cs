/*
 * Logs the object's forward direction to the console every frame.
 */
using UnityEngine;

public class TestRot : MonoBehaviour
{
    private void Start()
    {
        
    }

    private void Update()
    {
        Debug.Log(transform.forward);
    }
}
