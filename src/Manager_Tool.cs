/*
 * Holds a list of coupon data and draws an editable text area on the right half of the screen,
 * below a top margin, while the coupon text is not empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class CouponData
{
    public SInt Type;
    public SString Count;
}

public class Manager_Tool : MonoBehaviour
{
    static Manager_Tool _instance;

    /// <summary>
    /// Finds the scene instance on first use and caches it; returns null if there is none.
    /// </summary>
    public static Manager_Tool Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(Manager_Tool)) as Manager_Tool;
            }

            return _instance;
        }
    }


    // Use this for initialization
    void Start()
    {
        // Top margin of 7.5% of screen height, e.g. 1920 px gives 144 px.
        TopHeight = Screen.height * 0.075f;
    }

    void OnGUI()
    {
        if (!string.IsNullOrEmpty(strCouponList))
        {
            // The edited text is written back, and clearing it stops the area from being drawn.
            strCouponList = GUI.TextArea(new Rect(Screen.width * 0.5f, TopHeight, Screen.width * 0.5f, Screen.height - TopHeight), strCouponList);
        }
    }

    float TopHeight;

    public List<CouponData> listCouponData = new List<CouponData>();
    int CouponCount;
    string CouponGroup;

    string strCouponList = "sa";
}
