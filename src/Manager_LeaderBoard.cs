/*
 * A MonoBehaviour whose Start and Update callbacks contain no code.
 */
using UnityEngine;

public class Manager_LeaderBoard : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
