/*
 * Concrete component types close the generic base over common value types. The UI variants push
 * each value into a UIBehaviour through UIConnectors, and the GameObject variant shows only the
 * selected object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lorrorio.GMF.Flow {
  public class EnumerableStringValue : EnumerableUIBehaviourValue<string> { }
  public class EnumerableIntValue : EnumerableUIBehaviourValue<int> { }
  public class EnumerableFloatValue : EnumerableUIBehaviourValue<float> { }
  public class EnumerableDoubleValue : EnumerableUIBehaviourValue<double> { }
  public class EnumerableSpriteValue : EnumerableUIBehaviourValue<Sprite> { }
  public class EnumerableTexture2DValue : EnumerableUIBehaviourValue<Texture2D> { }

  public class EnumerableGameObjectValue : EnumerableValueBase<GameObject> {
    /// <summary>
    /// Each non-null entry is activated only if it is the selected object, so at most one entry in
    /// the array stays active.
    /// </summary>
    protected override void SetValueImpl(GameObject value) {
      for (int i = 0; i < Values.Length; i++) {
        var go = Values[i];
        if (go) {
          go.SetActive(value == go);
        }
      }
    }
  }

  public abstract class EnumerableUIBehaviourValue<TValue> : EnumerableValueBase<TValue> {
    [SerializeField]
    private UIBehaviour _valueField = null;
    public UIBehaviour ValueField { get { return _valueField; } set { _valueField = value; } }

    /// <summary>
    /// Does nothing when no field is assigned, and logs a warning when UIConnectors cannot set the
    /// value on the assigned component type.
    /// </summary>
    protected override void SetValueImpl(TValue value) {
      if (!_valueField)
        return;
      if (!UIConnectors.TrySetValue(_valueField, value))
        Debug.LogWarningFormat(this, "[Lorrorio.GMF.Flow.EnumerableUIBehaviourValue<{0}>] Cannot set the value of the {1} component.", typeof(TValue).Name, _valueField.GetType().FullName);
    }
  }
}
