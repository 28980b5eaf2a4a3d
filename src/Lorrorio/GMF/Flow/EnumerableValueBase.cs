/*
 * Steps through a fixed array of values with optional previous and next buttons. It tracks
 * CurrentIndex, calls OnValueChanged when the index moves, and hands each applied value to
 * SetValueImpl so subclasses can display it. Start applies the starting index and then wires both
 * buttons.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace Lorrorio.GMF.Flow {
  /// <summary>
  /// Provides a way to set the value of a UI text that should be constrolled
  /// by a predeifned list of values like String[] or Sprite[]
  /// </summary>
  public abstract class EnumerableValueBase<T> : MonoBehaviour {
    public delegate void OnValueChangedDel(T value);

    #region Properties
    [SerializeField]
    private Button _previous = null;
    [SerializeField]
    private Button _next = null;

    [SerializeField]
    private T[] _values = null;
    [SerializeField]
    private bool _loopAround = false;
    [SerializeField]
    private int _startingIndex = 0;


    public int CurrentIndex { get; private set; }
    public Button PreviousButton { get { return _previous; } set { _previous = value; } }
    public Button NextButton { get { return _next; } set { _next = value; } }
    /// <summary>
    /// If the new array is shorter than the current index, the selection moves to its last entry.
    /// For an empty array the index becomes 0, which lies outside the range check, so nothing is
    /// applied.
    /// </summary>
    public T[] Values {
      get { return _values; }
      set {
        _values = value;
        if (CurrentIndex >= _values.Length) {
          SetValueFromIndex(Mathf.Max(_values.Length - 1, 0)); // Update
        }
      }
    }
    public bool LoopAround { get { return _loopAround; } set { _loopAround = value; } }
    public int StartingIndex { get { return _startingIndex; } set { _startingIndex = value; } }
    public T CurrentValue { get { return _values[CurrentIndex]; } }
    #endregion
    #region Events
    public OnValueChangedDel OnValueChanged;
    #endregion

    #region Methods
    /// <summary>
    /// With 4 values, stepping back from 0 goes to 3 when looping and stays at 0 otherwise. Staying
    /// at 0 raises no event but still refreshes the buttons and the display.
    /// </summary>
    public void PreviousValue() {
      var index = CurrentIndex;
      index--;
      if (index < 0) {
        index = _loopAround ? _values.Length - 1 : 0;
      }

      SetValueFromIndex(index);
    }
    public void NextValue() {
      var index = CurrentIndex;
      index++;
      if (index >= _values.Length) {
        index = _loopAround ? 0 : _values.Length - 1;
      }

      SetValueFromIndex(index);
    }

    /// <summary>
    /// Out-of-range indices are ignored. The event fires only when the index changes, while the
    /// button states and SetValueImpl are refreshed on every valid call.
    /// </summary>
    public void SetValueFromIndex(int index) {
      if (index >= 0 && index < _values.Length) {
        if (index != CurrentIndex) {
          CurrentIndex = index;
          if (OnValueChanged != null) {
            OnValueChanged(CurrentValue);
          }
        }
        if (_previous) {
          // Without LoopAround, Previous is disabled on the first entry and Next on the last.
          _previous.interactable = _loopAround || index != 0;
        }

        if (_next) {
          _next.interactable = _loopAround || index != _values.Length - 1;
        }
        SetValueImpl(_values[index]);
      }
    }

    private void Start() {
      // CurrentIndex is set before the call, so applying the start value raises no OnValueChanged.
      CurrentIndex = _startingIndex;
      SetValueFromIndex(CurrentIndex);
      SetCallback(_previous, PreviousValue);
      SetCallback(_next, NextValue);
    }

    /// <summary>
    /// In play mode this re-applies the current index, clamped to the array. In the editor it
    /// clamps the serialized starting index and previews it.
    /// </summary>
    private void OnValidate() {
      if (UnityEngine.Application.isPlaying) {
        var newIndex = Mathf.Clamp(CurrentIndex, 0, _values.Length - 1);
        SetValueFromIndex(newIndex); // Update
      } else {
        _startingIndex = Mathf.Clamp(_startingIndex, 0, _values.Length - 1);
        SetValueFromIndex(_startingIndex); // Update
      }
    }

    private void SetCallback(Button b, UnityEngine.Events.UnityAction callback) {
      if (b) {
        // Creates the click event if the button has none, before adding the listener.
        if (b.onClick == null) {
          b.onClick = new Button.ButtonClickedEvent();
        }
        b.onClick.AddListener(callback);
      }
    }

    protected virtual void SetValueImpl(T value) { }
    #endregion
  }
}
