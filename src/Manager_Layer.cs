/*
 * Holds LayerMask values and four layer-named GameObject references assigned in the scene. Other
 * code reaches them through a singleton accessor that searches the scene for the instance on first
 * use.
 */
using UnityEngine;

public class Manager_Layer : MonoBehaviour
{
    private static Manager_Layer s_Instance = null;

    // Get Instance
    public static Manager_Layer instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Manager_Layer)) as Manager_Layer;
            }
            return s_Instance;
        }
    }
	
    public LayerMask layer_GameWorld_Obstacle;
    public LayerMask layer_GameWorld_Terrain;
    public LayerMask layer_GameWorld_Unit;
    public LayerMask layer_PlayerTarget;

    public LayerMask layer_BlurFocus;

    public LayerMask layer_ObstacleToEnemies;
    

    public GameObject layer_Default;
    public GameObject layer_BodyPart;
    public GameObject layer_RagDoll;
    public GameObject layer_RagDollWeapon;
}
