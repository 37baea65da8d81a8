/*
 * Declares a MonoBehaviour component with no fields or methods.
 */
using UnityEngine;
using System.Security.Cryptography;

public class LC2Crypt : MonoBehaviour {
}
