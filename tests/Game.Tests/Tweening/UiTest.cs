using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>An engine test with a screen canvas to put UI objects on and pointer events to send them.</summary>
public abstract class UiTest : EngineTest
{
    protected readonly RectTransform Canvas;

    /// <summary>Made once the engine is fresh (field initializers run before the base constructor resets it).</summary>
    protected UiTest()
    {
        Canvas = (RectTransform)new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
    }

    /// <summary>An active UI object of that size under parent (the canvas when null), with the components.</summary>
    protected GameObject Ui(string name, Transform parent, Vector2 size, params Type[] components)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent ?? Canvas, false);
        ((RectTransform)go.transform).sizeDelta = size;
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }

    /// <summary>Rounded to 2 decimals, for comparing values that tweens reach by float steps.</summary>
    protected static float R(float f) { return (float)System.Math.Round(f, 2); }

    protected static Vector3 R(Vector3 v) { return new Vector3(R(v.x), R(v.y), R(v.z)); }

    protected static void Send<T>(GameObject target, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
    {
        ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), handler);
    }
}
