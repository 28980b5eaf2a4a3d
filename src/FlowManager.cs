/*
 * Keeps the serialized menus and popups, tracks one current menu and one current popup, and plays
 * switches between them through the UIStateTransition on this object. SwitchMenu, ShowPopup and
 * HidePopup record the new current UI at once, then start a coroutine that waits for any running
 * transition, hides the old UI, waits again and shows the new one. IsInTransition is set only by
 * the transition's start and completion events, and the coroutines poll it to run their steps in
 * sequence.
 */
using DG.Tweening;
using Lorrorio.Core;
using Lorrorio.GMF.Flow;
using System.Collections;
using UnityEngine;

/// <summary>
/// Menu manager
/// </summary>
[RequireComponent( typeof( UIStateTransition ) )]
public class FlowManager : SingletonBehaviour<FlowManager>, IBlockerRequestor
{
    [SerializeField]
    private GameHud _gameHud;

    public GameHud GameHud
    {
        get { return this._gameHud; }
    }

    [SerializeField]
    private MenuMain _menuMain;

    public MenuMain MenuMain
    {
        get { return this._menuMain; }
    }

    [SerializeField]
    private MenuStore _menuStore;

    public MenuStore MenuStore
    {
        get { return this._menuStore; }
    }

    [SerializeField]
    private MenuResults _menuResults;

    public MenuResults MenuResults
    {
        get { return this._menuResults; }
    }

    [SerializeField]
    private PopupSettings _popupSettings;

    public PopupSettings PopupSettings
    {
        get { return this._popupSettings; }
    }

    [SerializeField]
    private PopupPause _popupPause;

    public PopupPause PopupPause
    {
        get { return this._popupPause; }
    }

    [SerializeField]
    private PopupPrompt _popupPrompt;

    public PopupPrompt PopupPrompt
    {
        get { return this._popupPrompt; }
    }

    [SerializeField]
    private PopupTimedPrompt _popupTimedPrompt;
    
    public PopupTimedPrompt PopupTimedPrompt
    {
        get { return this._popupTimedPrompt; }
    }

    [SerializeField]
    private PopupHelp _popupHelp;

    public PopupHelp PopupHelp
    {
        get { return this._popupHelp; }
    }

    /// <summary>
    /// True between the transition's OnWillStart and OnCompleted events; a new hide or show step
    /// waits until it turns false.
    /// </summary>
    public bool IsInTransition { get; private set; }

    private UIStateTransition _uiStateTransition;

    /// <summary>
    /// Current menu; starts as MenuMain, so the first SwitchMenu hides the main menu.
    /// </summary>
    private Menu _menu;
    
    /// <summary>
    /// Current popup, or null when none is open.
    /// </summary>
    private Popup _popup;

    protected override void OnSingletonAwake()
    {
        this._uiStateTransition = GetComponent<UIStateTransition>();
        // Transitions start only from code through TriggerTransition, not from clicks, and block
        // input while they play.
        this._uiStateTransition.TriggerOnClick = false;
        this._uiStateTransition.BlocksInput = true;
        this._uiStateTransition.OnWillStart.AddListener( OnTransitionWillStart );
        this._uiStateTransition.OnCompleted.AddListener( OnTransitionCompleted );

        this._menu = MenuMain;
    }

    protected override void OnSingletonDestroy()
    {
        this._uiStateTransition.OnWillStart.RemoveAllListeners();
        this._uiStateTransition.OnCompleted.RemoveAllListeners();
    }

    private void OnTransitionWillStart()
    {
        this.IsInTransition = true;
    }

    private void OnTransitionCompleted()
    {
        this.IsInTransition = false;
    }

    /// <summary>
    /// Re-runs OnWillShow on the current menu and popup so they redraw from current data, as
    /// MenuMain does after setting the easter egg flag.
    /// </summary>
    public void Refresh()
    {
        if ( this._menu != null )
        {
            this._menu.Refresh();
        }

        if ( this._popup != null )
        {
            this._popup.Refresh();
        }
    }

    /// <summary>
    /// Ignores null and the menu already current. The coroutine's arguments are fixed at this call,
    /// so _menu can be replaced right away and IsCurrentMenu reports the new menu before its
    /// transition has run.
    /// </summary>
    public void SwitchMenu( Menu menu )
    {
        if ( this._menu != menu && menu != null )
        {
            StartCoroutine( this.DoShowTransitionCR( this._menu, menu ) );
            this._menu = menu;
        }
    }

    /// <summary>
    /// A popup opened while another is open hides the old one first; the current menu is not
    /// hidden.
    /// </summary>
    public void ShowPopup( Popup popup )
    {
        if ( this._popup != popup && popup != null )
        {
            StartCoroutine( this.DoShowTransitionCR( this._popup, popup ) );
            this._popup = popup;
        }
    }

    public void HidePopup()
    {
        if ( this._popup != null )
        {
            // Hides with nothing to show; clearing _popup at once makes IsCurrentMenu true again
            // for the menu beneath.
            this.DoHideTransition( this._popup );
            this._popup = null;
        }
    }

    public void ShowBlocker()
    {
        UIManager.RequestBlocker<FlowManager>( this );
    }

    public void HideBlocker()
    {
        UIManager.ReleaseBlocker<FlowManager>( this );
    }

    /// <summary>
    /// False while any popup is open, so menu-level checks such as GameHud's pause are skipped
    /// under a popup.
    /// </summary>
    public bool IsCurrentMenu( Menu menu )
    {
        return this._popup == null && this._menu == menu;
    }

    public bool IsCurrentPopup( Popup popup )
    {
        return this._popup == popup;
    }

    private void DoHideTransition( BaseUI hide )
    {
        StartCoroutine( this.DoShowTransitionCR( hide, null ) );
    }

    private IEnumerator DoShowTransitionCR( BaseUI hide, BaseUI show )
    {
        // Waits for a transition already playing, such as a hide from an earlier call.
        while ( this.IsInTransition )
        {
            yield return null;
        }

        if ( hide != null )
        {
            // Both arrays are replaced for each step, so each TriggerTransition hides or shows a
            // single state.
            this._uiStateTransition.Hide = new UIStateReference[ 1 ];
            this._uiStateTransition.Hide[ 0 ] = hide.UIState.StateReference;
            this._uiStateTransition.Show = new UIStateReference[ 0 ];
            this._uiStateTransition.TriggerTransition();

            // Lets the hide complete before the show starts, so old and new UI do not animate
            // together.
            while ( this.IsInTransition )
            {
                yield return null;
            }
        }

        if ( show != null )
        {
            this._uiStateTransition.Hide = new UIStateReference[ 0 ];
            this._uiStateTransition.Show = new UIStateReference[ 1 ];
            this._uiStateTransition.Show[ 0 ] = show.UIState.StateReference;
            // The show step is not awaited here; the opening wait of the next call covers it.
            this._uiStateTransition.TriggerTransition();
        }
    }
}
