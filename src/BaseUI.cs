using Lorrorio.GMF.Flow;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base UI class
/// </summary>
[RequireComponent( typeof( UIState ) )]
public abstract class BaseUI : MonoBehaviour
{
    public UIState UIState { get; private set; }

    /// <summary>
    /// Awake state
    /// </summary>
    private void Awake()
    {
        // Listeners are added in Awake, so subclasses must use OnAwake rather than declaring their
        // own Awake, which would hide this one.
        this.UIState = GetComponent<UIState>();

        this.UIState.OnWillShow.AddListener( OnWillShow );
        this.UIState.OnShown.AddListener( OnShown );
        this.UIState.OnWillHide.AddListener( OnWillHide );
        this.UIState.OnHidden.AddListener( OnHidden );

        // Runs after the listeners are wired, so OnAwake may already rely on UIState.
        this.OnAwake();
    }

    /// <summary>
    /// Called when UI is awaken
    /// </summary>
    protected virtual void OnAwake()
    {
    }

    /// <summary>
    /// Called when UI will show
    /// </summary>
    protected virtual void OnWillShow()
    {
    }

    /// <summary>
    /// Called when UI is shown
    /// </summary>
    protected virtual void OnShown()
    {
    }

    /// <summary>
    /// Called when UI will hide
    /// </summary>
    protected virtual void OnWillHide()
    {
    }

    /// <summary>
    /// Called when UI is hidden
    /// </summary>
    protected virtual void OnHidden()
    {
    }

    /// <summary>
    /// Refreshes UI (calls OnWillShow, by default)
    /// </summary>
    public void Refresh()
    {
        // Only redoes the pre-show setup; no show transition or OnShown runs.
        this.OnWillShow();
    }
}
