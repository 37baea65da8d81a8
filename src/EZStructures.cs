using UnityEngine;

/// <summary>
/// Event dispatch delegate for a ValueChanged event
/// </summary>
public delegate void EZValueChangedDelegate(IUIObject obj);

/// <summary>
/// Transform captured for one ragdoll part, matched by objectName.
/// </summary>
public struct RagDollInitialValue
{
    public string objectName;
    public Vector3 Pos;
    public Vector3 Rot;
    public Vector3 Scale;
}

/// <summary>
/// Friend structure.a small portion of a full player data structure.
/// </summary>
public struct Friend
{
    public string ID;
    public string Name;
    public int Score;
    public int Stage;
}
/// <summary>
/// Facebook friend information.
/// </summary>
public struct FacebookFriend
{
    public string ID;
    public string Name;
}
