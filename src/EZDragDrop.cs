using UnityEngine;

/// <summary>
/// Event dispatch delegate.
/// </summary>
public delegate void EZDragDropDelegate(EZDragDropParams parms);

/// <summary>
/// The type of drag event.
/// </summary>
public enum EZDragDropEvent
{
    /// <summary>
    /// A draggable was picked up off the container
    /// </summary>
    Begin = 0,
    /// <summary>
    /// A draggable is being dragged
    /// </summary>
    Update,
    /// <summary>
    /// A draggable touched the surface of the container
    /// </summary>
    DragEnter,
    /// <summary>
    /// A draggable is no longer making contact with the container
    /// </summary>
    DragExit,
    /// <summary>
    /// Called on the source container when the draggable is dropped in space
    /// </summary>
    Cancelled,
    /// <summary>
    /// Called once a drag has been completed
    /// </summary>
    CancelDone,
    /// <summary>
    /// Called on the destination container when the draggable was in contact
    /// and the player released the mouse button.
    /// </summary>
    Dropped,
}
