using UnityEngine;

/// <summary>
/// IEZDragDrop must be implemented for a control to be considered a UI container.
/// </summary>
public interface IUIContainer : IEZDragDrop, IUIObject
{
    void AddChild(GameObject go);
    void RemoveChild(GameObject go);
    void AddSubject(GameObject go);
    void RemoveSubject(GameObject go);
}
