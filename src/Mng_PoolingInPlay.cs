/*
 * Adds nothing of its own and exposes only the return and destroy helpers it inherits.
 */
using UnityEngine;

public class Mng_PoolingInPlay : Mng_PoolingParent 
{
}
