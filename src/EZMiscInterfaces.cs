/*
 * Interfaces for items of a doubly linked list with settable prev and next links, for script and
 * method selection, and for radio buttons.
 */
using UnityEngine;

public interface IEZLinkedListItem<T>
{
    T prev
    {
        get;
        set;
    }

    T next
    {
        get;
        set;
    }
}

public interface IGUIScriptSelector
{
    /// <summary>
    /// Hands back a MonoBehaviour and passes the method name by ref, so the callee can change the
    /// caller's string.
    /// </summary>
    MonoBehaviour DrawScriptSelection(MonoBehaviour script, ref string method);
}

public interface IRadioButton
{
    bool Value
    {
        get;
        set;
    }

    string name
    {
        get;
        set;
    }
}
