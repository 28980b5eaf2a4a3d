using Opencoding.Console;
using System;
using UnityEngine;

/// <summary>
/// Touch sensotive console pro opener
/// </summary>
[RequireComponent( typeof( DebugConsole ) )]
public class TouchConsoleProOpener : MonoBehaviour
{
    /// <summary>
    /// Touch corner enums
    /// </summary>
    public enum Corners
    {
        /// <summary>
        /// None corner
        /// </summary>
        None = 0x00,

        /// <summary>
        /// Bottom left corner
        /// </summary>
        BottomLeft = 0x01,

        /// <summary>
        /// Bottom right corner
        /// </summary>
        BottomRight = 0x02,

        /// <summary>
        /// Top left corner
        /// </summary>
        TopLeft = 0x04,

        /// <summary>
        /// Top right corner
        /// </summary>
        TopRight = 0x08,

        /// <summary>
        /// Bottom edge
        /// </summary>
        Bottom = BottomLeft | BottomRight,

        /// <summary>
        /// Left edge
        /// </summary>
        Left = BottomLeft | TopLeft,

        /// <summary>
        /// Right edge
        /// </summary>
        Right = BottomRight | TopRight,

        /// <summary>
        /// Top edge
        /// </summary>
        Top = TopLeft | TopRight,

        /// <summary>
        /// All corners
        /// </summary>
        All = BottomLeft | BottomRight | TopLeft | TopRight
    }

    /// <summary>
    /// Touch corner mask to be used to open console
    /// </summary>
    [SerializeField]
    private Corners _corners;

    /// <summary>
    /// How long the user has to hold touch in the corner
    /// </summary>
    [SerializeField]
    private float _touchTime = 2.0f;

    /// <summary>
    /// How wide the desired corner sensible area is
    /// </summary>
    [UnityEngine.Range( 0.0f, 1.0f )]
    [SerializeField]
    private float _touchThreshold = 0.2f;

    /// <summary>
    /// Current touch time
    /// </summary>
    private float _touchTimer;

    /// <summary>
    /// Simulated single touch
    /// </summary>
    private SimTouch _touch;

    /// <summary>
    /// Updates by Unity
    /// </summary>
    private void Update()
    {
        // Destroy only takes effect at the end of the frame, so the rest of this Update still runs
        // once after the console is gone or disabled.
        if ( DebugConsole.Instance == null || !DebugConsole.Instance.enabled )
        {
            Destroy( this );
        }

        // The timer only runs while the console is hidden; opening it or lifting the touch resets
        // the hold, so each open needs a fresh full hold.
        if ( !DebugConsole.IsVisible && GetCornerTouch( this._corners ) )
        {
            // Unscaled time keeps the hold working while the game is paused with a zero time
            // scale.
            this._touchTimer += Time.unscaledDeltaTime;

            if ( this._touchTimer >= this._touchTime )
            {
                DebugConsole.IsVisible = true;
                this._touchTimer = 0.0f;
            }
        }
        else
        {
            this._touchTimer = 0.0f;
        }
    }

    /// <summary>
    /// Tests if touch is held in desired corners
    /// </summary>
    /// <param name="cornerMask">Target corners mask</param>
    /// <returns>True if touch is held in all desired corners</returns>
    private bool GetCornerTouch( Corners cornerMask )
    {
        Corners currentTouchMask = Corners.None;
        // Far-side bound for the right and top edges. For example, a threshold of 0.2 on a 1000 px
        // wide screen gives x < 200 for left and x > 800 for right.
        float farThreshold = 1.0f - this._touchThreshold;

        // Only the first touch is read, so a mask naming two or more corners needs one touch
        // inside all of them at once. That can only happen when the threshold is above 0.5 and the
        // corner areas overlap.
        TouchUtils.UpdateSimTouch( ref this._touch, 0 );
        Vector2 touchPosition = this._touch.Position;


        if ( touchPosition.x < Screen.width * this._touchThreshold
             && touchPosition.y < Screen.height * this._touchThreshold )
        {
            currentTouchMask |= Corners.BottomLeft;
        }

        if ( touchPosition.x > Screen.width * farThreshold
             && touchPosition.y < Screen.height * this._touchThreshold )
        {
            currentTouchMask |= Corners.BottomRight;
        }

        if ( touchPosition.x < Screen.width * this._touchThreshold
             && touchPosition.y > Screen.height * farThreshold )
        {
            currentTouchMask |= Corners.TopLeft;
        }

        if ( touchPosition.x > Screen.width * farThreshold
             && touchPosition.y > Screen.height * farThreshold )
        {
            currentTouchMask |= Corners.TopRight;
        }

        // Every bit in the mask must be set. A mask of None names no corner, so it never passes.
        return cornerMask != Corners.None && ( cornerMask & currentTouchMask ) == cornerMask;
    }
}
