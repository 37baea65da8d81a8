
/*
 * MonoBehaviour whose only member is an empty OnDestroy.
 */
using UnityEngine;

public class Manager_Firebase : MonoBehaviour 
{
    void OnDestroy()
    {
    }
}
