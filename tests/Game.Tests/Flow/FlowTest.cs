using System.Collections.Generic;
using Lorrorio.GMF.Flow;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// A UI test with an event system, prefabs (held under an inactive object, as assets are) and clicks at screen points; the
/// canvas, prefabs and event system are kept across scene loads.
/// </summary>
public abstract class FlowTest : UiTest
{
    private readonly Transform _prefabs;

    protected FlowTest()
    {
        _prefabs = new GameObject("[Prefabs]").transform;
        _prefabs.gameObject.SetActive(false);
        GameObject eventSystem = new GameObject("EventSystem", typeof(EventSystem));
        foreach (GameObject kept in new[] { Canvas.gameObject, _prefabs.gameObject, eventSystem })
        {
            Object.DontDestroyOnLoad(kept);
        }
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

    /// <summary>
    /// The flow engine starts as the first scene loads, from the shipped configuration with this boot data.
    /// </summary>
    protected void StartFlow(BootSequenceData boot = null, bool screenManager = false)
    {
        Resources.Load<FlowEngineConfiguration>("FlowConfiguration_DoNotDelete").Set("_bootDataBuild", boot).Set("_screenManagerEnabled", screenManager);
        EngineHost.RegisterScene("flow-first", () => new GameObject("First"));
        SceneManager.LoadScene("flow-first");
        Frames(1);
    }

    /// <summary>A state reference as the configuration holds one.</summary>
    protected static UIStateReference Ref(string id)
    {
        return JsonUtility.FromJson<UIStateReference>("{\"_name\":\"" + id + "\",\"_id\":\"" + id + "\"}");
    }
}
