// Stand-in for EZ GUI's UIScrollList: holds its items (UIListItemContainer) in order, lays them out along its axis, scrolls (ScrollPosition 0..1 brings the first..last item to the list's centre) and reports the clicked control to methodToInvoke.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	public enum ORIENTATION
	{
		HORIZONTAL,
		VERTICAL
	}

	public ORIENTATION orientation = ORIENTATION.HORIZONTAL;
	public Vector2 viewableArea;
	public float itemSpacing;
	public GameObject[] sceneItems = new GameObject[0];
	public bool positionItemsImmediately = true;
	public bool repositionOnEnable = true;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	// True while the player drags the list / while ScrollToItem moves it.
	public bool listMoved;
	public bool autoScrolling;

	protected List<IUIListObject> items = new List<IUIListObject>();
	protected float scrollPos;
	protected IUIListObject lastClickedControl;
	protected IUIListObject snappedItem;
	protected IUIListObject selectedItem;
	protected bool m_started;

	private float scrollFrom;
	private float scrollTo;
	private float scrollDuration;
	private float scrollElapsed;
	private IUIListObject scrollTarget;

	public int Count
	{
		get { return items.Count; }
	}

	public IUIListObject LastClickedControl
	{
		get { return lastClickedControl; }
	}

	public IUIListObject SnappedItem
	{
		get { return snappedItem; }
	}

	public IUIListObject SelectedItem
	{
		get { return selectedItem; }
	}

	public float ScrollPosition
	{
		get { return scrollPos; }
		set
		{
			scrollPos = Mathf.Clamp01(value);
			PositionItems();
		}
	}

	// The items placed in the scene join the list once.
	public void Start()
	{
		if (m_started)
			return;
		m_started = true;
		if (sceneItems == null)
			return;
		for (int i = 0; i < sceneItems.Length; ++i)
		{
			if (sceneItems[i] != null)
				AddItem(sceneItems[i]);
		}
	}

	void OnEnable()
	{
		if (repositionOnEnable)
			RepositionItems();
	}

	void Update()
	{
		if (!autoScrolling)
			return;
		scrollElapsed += Time.deltaTime;
		float t = scrollDuration > 0f ? Mathf.Clamp01(scrollElapsed / scrollDuration) : 1f;
		ScrollPosition = Mathf.Lerp(scrollFrom, scrollTo, t);
		if (t >= 1f)
		{
			autoScrolling = false;
			snappedItem = scrollTarget;
		}
	}

	// EZ GUI recomputes its clipping from the camera here; nothing is drawn in this stand-in.
	public void UpdateCamera()
	{
	}

	public void AddItem(IUIListObject item)
	{
		InsertItem(item, items.Count);
	}

	public void AddItem(GameObject itemGO)
	{
		IUIListObject item = ListObjectOf(itemGO);
		if (item == null)
		{
			Debug.Log("UIScrollList.AddItem: " + (itemGO == null ? "null" : itemGO.name) + " has no list item component.");
			return;
		}
		InsertItem(item, items.Count);
	}

	// An item already in the list stays where it is. An item joins the list hidden while it is placed, then shown in the
	// view, as the list's clipping does (its OnEnable runs then; a pool's inactive item shows once added).
	public void InsertItem(IUIListObject item, int position)
	{
		if (IsNull(item) || items.Contains(item))
			return;
		if (position < 0)
			position = 0;
		if (position > items.Count)
			position = items.Count;
		item.gameObject.SetActive(false);
		items.Insert(position, item);
		item.List = this;
		item.transform.parent = transform;
		Reindex();
		PositionItems();
		item.gameObject.SetActive(true);
	}

	// A copy of the prefab, added at the end of the list.
	public IUIListObject CreateItem(GameObject prefab)
	{
		if (prefab == null)
			return null;
		GameObject go = (GameObject)Object.Instantiate(prefab);
		IUIListObject item = ListObjectOf(go);
		if (item == null)
		{
			Object.Destroy(go);
			return null;
		}
		AddItem(item);
		return item;
	}

	public void RemoveItem(IUIListObject item, bool doDestroy)
	{
		int i = items.IndexOf(item);
		if (i >= 0)
			RemoveItem(i, doDestroy);
	}

	// A removed item that is kept leaves the list's hierarchy (its parent becomes null).
	public void RemoveItem(int index, bool doDestroy)
	{
		if (index < 0 || index >= items.Count)
			return;
		IUIListObject item = items[index];
		items.RemoveAt(index);
		if (snappedItem == item)
			snappedItem = null;
		if (selectedItem == item)
			selectedItem = null;
		if (scrollTarget == item)
		{
			scrollTarget = null;
			autoScrolling = false;
		}
		if (!IsNull(item))
		{
			item.List = null;
			if (doDestroy)
				Object.Destroy(item.gameObject);
			else
				item.transform.parent = null;
		}
		Reindex();
		PositionItems();
	}

	public void ClearList(bool destroy)
	{
		while (items.Count > 0)
			RemoveItem(items.Count - 1, destroy);
		scrollPos = 0f;
		autoScrolling = false;
	}

	public IUIListObject GetItem(int index)
	{
		if (index < 0 || index >= items.Count)
			return null;
		return items[index];
	}

	public void RepositionItems()
	{
		PositionItems();
	}

	// Scrolls until the item is at the list's centre, over the given time (at once for 0); it is then the snapped item.
	public void ScrollToItem(int index, float scrollTime)
	{
		if (index < 0 || index >= items.Count)
			return;
		float target = ScrollPositionOf(index);
		if (scrollTime <= 0f)
		{
			autoScrolling = false;
			ScrollPosition = target;
			snappedItem = items[index];
			return;
		}
		scrollFrom = scrollPos;
		scrollTo = target;
		scrollDuration = scrollTime;
		scrollElapsed = 0f;
		scrollTarget = items[index];
		autoScrolling = true;
	}

	// Selects the item and brings it to the centre at once.
	public void SetSelectedItem(int index)
	{
		if (index < 0 || index >= items.Count)
			return;
		selectedItem = items[index];
		ScrollToItem(index, 0f);
	}

	// A control of one of the items was tapped.
	public void DidClick(IUIObject control)
	{
		lastClickedControl = control as IUIListObject;
		UIManager.InvokeByName(scriptWithMethodToInvoke, methodToInvoke);
	}

	private static bool IsNull(IUIListObject item)
	{
		return item == null || (item as Object) == null;
	}

	private static IUIListObject ListObjectOf(GameObject go)
	{
		if (go == null)
			return null;
		UIListItemContainer container = go.GetComponent<UIListItemContainer>();
		if (container != null)
			return container;
		return go.GetComponent<IUIListObject>();
	}

	private void Reindex()
	{
		for (int i = 0; i < items.Count; ++i)
		{
			if (!IsNull(items[i]))
				items[i].Index = i;
		}
	}

	// An item's size along the list: the widest (or tallest) sprite or control collider in it.
	private float ExtentOf(IUIListObject item)
	{
		if (IsNull(item))
			return 0f;
		float extent = 0f;
		SpriteRoot[] sprites = item.gameObject.GetComponentsInChildren<SpriteRoot>(true);
		for (int i = 0; i < sprites.Length; ++i)
		{
			float e = orientation == ORIENTATION.HORIZONTAL ? sprites[i].width : sprites[i].height;
			if (e > extent)
				extent = e;
		}
		BoxCollider[] boxes = item.gameObject.GetComponentsInChildren<BoxCollider>(true);
		for (int i = 0; i < boxes.Length; ++i)
		{
			float e = orientation == ORIENTATION.HORIZONTAL ? boxes[i].size.x : boxes[i].size.y;
			if (e > extent)
				extent = e;
		}
		return extent;
	}

	// Each item's centre along the list, the first at 0.
	private float[] Offsets()
	{
		float[] offsets = new float[items.Count];
		float prevExtent = 0f;
		for (int i = 0; i < items.Count; ++i)
		{
			float extent = ExtentOf(items[i]);
			if (i > 0)
				offsets[i] = offsets[i - 1] + (prevExtent + extent) * 0.5f + itemSpacing;
			prevExtent = extent;
		}
		return offsets;
	}

	private float ScrollPositionOf(int index)
	{
		float[] offsets = Offsets();
		float length = offsets.Length > 0 ? offsets[offsets.Length - 1] : 0f;
		return length != 0f ? Mathf.Clamp01(offsets[index] / length) : 0f;
	}

	private void PositionItems()
	{
		float[] offsets = Offsets();
		float length = offsets.Length > 0 ? offsets[offsets.Length - 1] : 0f;
		float shift = scrollPos * length;
		for (int i = 0; i < items.Count; ++i)
		{
			if (IsNull(items[i]))
				continue;
			Transform t = items[i].transform;
			Vector3 pos = t.localPosition;
			if (orientation == ORIENTATION.HORIZONTAL)
			{
				pos.x = offsets[i] - shift;
				pos.y = 0f;
			}
			else
			{
				pos.x = 0f;
				pos.y = shift - offsets[i];
			}
			t.localPosition = pos;
		}
	}
}
