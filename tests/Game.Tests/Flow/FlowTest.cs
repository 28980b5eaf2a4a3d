using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>A UI test with an event system, prefabs (held under an inactive object, as assets are) and clicks at screen points.</summary>
public abstract class FlowTest : UiTest
{
    private readonly Transform _prefabs;

    protected FlowTest()
    {
        _prefabs = new GameObject("[Prefabs]").transform;
        _prefabs.gameObject.SetActive(false);
        new GameObject("EventSystem", typeof(EventSystem));
    }

    /// <summary>An active object that runs only once cloned.</summary>
    protected GameObject Prefab(string name, Vector2 size, params System.Type[] components)
    {
        return Ui(name, _prefabs, size, components);
    }

    /// <summary>A click where the pointer is: the top-most raycast target's hierarchy takes it.</summary>
    protected static GameObject ClickAt(Vector2 position)
    {
        PointerEventData data = new PointerEventData(EventSystem.current) { position = position };
        List<RaycastResult> hits = new List<RaycastResult>();
        EventSystem.current.RaycastAll(data, hits);
        return hits.Count > 0 ? ExecuteEvents.ExecuteHierarchy(hits[0].gameObject, data, ExecuteEvents.pointerClickHandler) : null;
    }

    /// <summary>The screen point at the centre of the object's rect.</summary>
    protected static Vector2 At(Component c)
    {
        Vector3[] corners = new Vector3[4];
        ((RectTransform)c.transform).GetWorldCorners(corners);
        return (corners[0] + corners[2]) / 2f;
    }
}
