/*
 * Displays the in-game laps or endless tag, score, multiplier with its colored progress bar, and
 * the upcoming ball through setters, and opens the help or pause popup through FlowManager. Pause
 * opens on the Escape key or when the application is paused, but only while this HUD is the
 * current menu with no popup open.
 */
using Lorrorio.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game hud script
/// </summary>
public class GameHud : Menu
{
    [SerializeField]
    private Text _laps;

    [SerializeField]
    private GameObject _endlessTag;

    [SerializeField]
    private Text _score;

    [SerializeField]
    private Text _multipler;

    [SerializeField]
    private UIBall _nextBall;

    [SerializeField]
    private ProgressBar _multiplierProgressBar;

    [SerializeField]
    private Image _multiplierBarImg;

    /// <summary>
    /// Bar colors indexed by multiplier, with multiplier 1 using the first entry.
    /// </summary>
    [SerializeField]
    private Color[] _multiplierBarImgColors;

    public void SetLaps( int laps )
    {
        this._laps.text = laps.ToString();
    }

    /// <summary>
    /// Endless mode hides the lap count and shows the endless tag in its place.
    /// </summary>
    public void SetEndless( bool endless )
    {
        this._laps.gameObject.SetActive( !endless );
        this._endlessTag.SetActive( endless );
    }

    public void SetScore( int score )
    {
        this._score.text = score.ToString();
    }

    public void SetMultiplier( int multiplier )
    {
        this._multipler.text = string.Format( "X{0}", multiplier );

        if ( this._multiplierBarImgColors.Length > 0 )
        {
            // Multiplier 1 maps to index 0 and out-of-range values clamp: with 4 colors,
            // multiplier 0 gives index 0 and 7 gives index 3. An empty array leaves the color
            // unchanged.
            int i = Mathf.Clamp( multiplier - 1, 0, this._multiplierBarImgColors.Length - 1 );
            this._multiplierBarImg.color = this._multiplierBarImgColors[ i ];
        }
    }

    public void SetNextBall( BallData data )
    {
        this._nextBall.Setup( data );
    }

    public void SetMultiplierProgress( float progress01 )
    {
        this._multiplierProgressBar.SetValue01( progress01 );
    }

    public void GoToHelp()
    {
        PopupHelp popup = FlowManager.Instance.PopupHelp;
        // Setup with 0 runs before ShowPopup so the popup opens already prepared.
        popup.Setup( 0 );
        FlowManager.Instance.ShowPopup( popup );
    }

    public void GoToPause()
    {
        FlowManager.Instance.ShowPopup( FlowManager.Instance.PopupPause );
    }

    /// <summary>
    /// Only the call with pause true, as the app is paused, opens the pause popup; resuming does
    /// nothing.
    /// </summary>
    private void OnApplicationPause( bool pause )
    {
        if ( pause && FlowManager.Instance.IsCurrentMenu( this ) )
        {
            this.GoToPause();
        }
    }

    private void Update()
    {
        if ( Input.GetKeyUp( KeyCode.Escape ) && FlowManager.Instance.IsCurrentMenu( this ) )
        {
            this.GoToPause();
        }
    }
}
