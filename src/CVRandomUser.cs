/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using UnityEngine;
using Procurios.Public;

public class CVRandomUser {
    public CVRandomUser() {
    } //Class Constructor
}
