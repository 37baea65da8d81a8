using UnityEngine;

/// <summary>
/// Input event dispatch delegate
/// </summary>
public delegate void EZInputDelegate(ref POINTER_INFO ptr);
