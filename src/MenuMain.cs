using Lorrorio.Core;
using System;
using System.Collections.Generic;
#if UNITY_ANALYTICS && !UNITY_EDITOR
using UnityEngine.Analytics;
#endif
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Main menu script
/// </summary>
public class MenuMain : Menu
{
    [SerializeField]
    private Game _game;

    [SerializeField]
    private UIXPIndicator _uiXPIndicator;

    [SerializeField]
    private GameObject _recordingOn;

    [SerializeField]
    private GameObject _recordingOff;

    [SerializeField]
    private GameObject _endlessUnlocked;

    [SerializeField]
    private GameObject _endlessLocked;

    [SerializeField]
    private IAPData _unlockEndlessIAPData;

    [SerializeField]
    private SFXData _purchaseSFX;

    [SerializeField]
    private int _easterEggClickCount;

    [SerializeField]
    private float _easterEggClickTime;

    [SerializeField]
    private SFXData _easterEggSFX;

    [SerializeField]
    private Button _easterEggBtn;

    [SerializeField]
    private GameObject _easterEggTag;

    [SerializeField]
    private Sprite _easterEggPopupBtnSprite;

    [SerializeField]
    private Sprite _adPopupBtnSprite;

    private int _easterEggClickCounter;

    private float _easterEggClickTimeStamp;

    /// <summary>
    /// Should the next game start skip ads? (ONLY use this as a one-time thing, when the player has explicitly asked for a restart)
    /// </summary>
    public bool SkipGameStartAd { get; set; }

    protected override void OnAwake()
    {
        this.UIState.OnStart = Profile.Instance.Data.GameInProgress.Valid ? Lorrorio.GMF.Flow.UIState.ActionOnStart.ShowImmediate : Lorrorio.GMF.Flow.UIState.ActionOnStart.Show;

        MusicPlayer.Instance.Play( 1.0f, 0.5f );
    }

    private void Start()
    {
        GameInProgress gip = Profile.Instance.Data.GameInProgress;

        if ( gip.Valid )
        {
            this.SetupGame( gip.Endless );
        }
    }

    private void OnEnable()
    {
        SystemEvents.OnPurchaseComplete += this.OnPurchaseComplete;
    }

    private void OnDisable()
    {
        SystemEvents.OnPurchaseComplete -= this.OnPurchaseComplete;
    }

    private void OnPurchaseComplete( IAPData iap, bool success )
    {
        FlowManager.Instance.HideBlocker();

        if ( success && iap != null && this._unlockEndlessIAPData != null && iap.ProductID == this._unlockEndlessIAPData.ProductID )
        {
            this._purchaseSFX.Play();
        }
    }

    protected override void OnWillShow()
    {
        ProfileData data = Profile.Instance.Data;

        this._uiXPIndicator.Setup( data.XP );
        this._recordingOn.SetActive( LocalSettings.UseRecording );
        this._recordingOff.SetActive( !LocalSettings.UseRecording );
        this._endlessUnlocked.SetActive( data.UnlockedEndless );
        this._endlessLocked.SetActive( !data.UnlockedEndless );

        this._easterEggBtn.gameObject.SetActive( !data.EasterEggFlag );
        this._easterEggTag.SetActive( data.EasterEggFlag );

        base.OnWillShow();
    }

    public void Play( bool endless )
    {
        ProfileData pData = Profile.Instance.Data;
        LiveBalancingData lbData = LiveBalancingManager.Instance.Data;

        if ( endless && !pData.UnlockedEndless )
        {
            PopupPrompt popup = FlowManager.Instance.PopupPrompt;

            PromptButton.PromptButtonData cancelButtonData = new PromptButton.PromptButtonData
            {
                Caption = "txt_cancel",
                OnClick = () => { FlowManager.Instance.HidePopup(); }
            };

            Product prod = IAPManager.Instance.GetProduct( this._unlockEndlessIAPData.ProductID );
            PromptButton.PromptButtonData purchaseButtonData = new PromptButton.PromptButtonData
            {
                Caption = prod != null ? prod.metadata.localizedPriceString : "-",
                ShowHighlight = true,
                OnClick = () =>
                {
                    FlowManager.Instance.ShowBlocker();
                    FlowManager.Instance.HidePopup();
                    IAPManager.Instance.Purchase( this._unlockEndlessIAPData.ProductID );
                }
            };

            bool free = pData.AdEndlessGameCount < lbData.AdsData.FreeEndlessGames;
            bool canUseFreeNow = pData.AdEndlessGameCount == 0 || pData.FreeEndlessGameTimeStamp.AddSeconds( lbData.AdsData.EndlessMinSecondsDelay ) <= DateTime.Now;
            string yesTxt = string.Empty;

            if ( !canUseFreeNow )
            {
                DateTime targetTime = pData.FreeEndlessGameTimeStamp.AddSeconds( lbData.AdsData.EndlessMinSecondsDelay );
                TimeSpan wait = targetTime - DateTime.Now;
                string timeText = string.Empty;

                if ( wait.TotalHours >= 1.0 )
                {
                    timeText = "txt_time_hours".Localize( Mathf.CeilToInt( ( float )wait.TotalHours ) );
                }
                else if ( wait.TotalMinutes >= 1.0 )
                {
                    timeText = "txt_time_minutes".Localize( Mathf.CeilToInt( ( float )wait.TotalMinutes ) );
                }
                else
                {
                    timeText = "txt_time_lessoneminute".Localize();
                }

                yesTxt = "txt_unlockendless_comeback".Localize( timeText );
            }
            else
            {
                yesTxt = free ? "txt_unlockendless_free" : "txt_watch";
            }

            PromptButton.PromptButtonData yesButtonData = new PromptButton.PromptButtonData
            {
                Caption = yesTxt,
                Sprite = free || !canUseFreeNow ? null : this._adPopupBtnSprite,
                Interactable = canUseFreeNow,
                OnClick = () =>
                {
                    FlowManager.Instance.HidePopup();

                    if ( free )
                    {
                        pData.AdEndlessGameCount++;
                        pData.FreeEndlessGameTimeStamp = DateTime.Now;
                        this.SetupGame( endless );
                    }
                    else
                    {
                        FlowManager.Instance.ShowBlocker();
                        AdsManager.Instance.ShowRewardedVideo( "rewarded_endless", ( success ) =>
                        {
                            FlowManager.Instance.HideBlocker();

                            pData.AdEndlessGameCount += success ? 1 : 0;
                            if ( success )
                            {
                                pData.FreeEndlessGameTimeStamp = DateTime.Now;
                            }

                            this.SetupGame( endless );
                        } );
                    }
                }
            };

            popup.Setup( "txt_unlockendless_title", "txt_unlockendless_msg".Localize( lbData.EndlessLevelRequired + 1 ), () => { FlowManager.Instance.HidePopup(); }, cancelButtonData, purchaseButtonData, yesButtonData );

            FlowManager.Instance.ShowPopup( popup );
        }
        else
        {
            AdsData.GameStartAdData gsad = lbData.AdsData.GetGameStartAd( this._game.SessionGameCount, pData.RemovedAds, this.SkipGameStartAd );

            if ( gsad != null )
            {
                if ( gsad.RewardedLaps > 0 && !endless )
                {
                    bool free = pData.SpecialGameStartCount < lbData.AdsData.FreeSpecialGameStartGames;

                    PopupPrompt popup = FlowManager.Instance.PopupPrompt;

                    Action cancelAction = () =>
                    {
                        FlowManager.Instance.HidePopup();
                        this.SetupGame( endless );
                    };

                    PromptButton.PromptButtonData cancelButtonData = new PromptButton.PromptButtonData
                    {
                        Caption = "txt_cancel",
                        OnClick = cancelAction
                    };

                    PromptButton.PromptButtonData yesButtonData = new PromptButton.PromptButtonData
                    {
                        Caption = "txt_yes",
                        Sprite = free ? null : this._adPopupBtnSprite,
                        ShowHighlight = true,
                        OnClick = () =>
                        {
                            FlowManager.Instance.HidePopup();

                            if ( free )
                            {
                                pData.SpecialGameStartCount++;
                                this.SetupGame( endless, gsad.RewardedLaps );
                            }
                            else
                            {
                                FlowManager.Instance.ShowBlocker();

                                AdsManager.Instance.ShowRewardedVideo( gsad.Placement, ( success ) =>
                                {
                                    FlowManager.Instance.HideBlocker();

                                    pData.SpecialGameStartCount += success ? 1 : 0;
                                    this.SetupGame( endless, success ? gsad.RewardedLaps : 0 );
                                } );
                            }
                        }
                    };

                    popup.Setup( "txt_gamestartspecial_title", "txt_gamestartspecial_msg".Localize( gsad.RewardedLaps ), cancelAction, cancelButtonData, yesButtonData );

                    FlowManager.Instance.ShowPopup( popup );
                }
                else
                {
                    FlowManager.Instance.ShowBlocker();

                    AdsManager.Instance.ShowRewardedVideo( gsad.Placement, ( success ) =>
                    {
                        FlowManager.Instance.HideBlocker();

                        this.SetupGame( endless );
                    } );
                }
            }
            else
            {
                this.SetupGame( endless );
            }
        }
    }

    private void SetupGame( bool endless, int extraLaps = 0 )
    {
        GameConfig conf = new GameConfig();

        LiveBalancingData lbData = LiveBalancingManager.Instance.Data;
        ProfileData pData = Profile.Instance.Data;

        GameInProgress gip = pData.GameInProgress;
        bool resuming = gip.Valid && gip.Endless == endless;
        conf.Resumed = resuming;

        conf.Endless = resuming ? gip.Endless : endless;
        conf.UsedKeepPlaying = resuming ? gip.UsedKeepPlaying : false;
        conf.Score = resuming ? gip.Score : 0;
        conf.Laps = resuming ? gip.Laps : ( endless ? 99 : lbData.XPData.GetXPLevelData( pData.XP ).StartLaps ) + ( pData.EasterEggFlag ? lbData.EasterEggPermanentExtraLaps : 0 ) + extraLaps;
        conf.Multiplier = resuming ? gip.Multiplier : 1;
        conf.MultiplierTimer = resuming ? gip.MultiplierTimer : 0.0f;

        List<BallData> gridBallData = new List<BallData>();

        if ( resuming )
        {
            conf.CurrentBallData = lbData.GetBallData( gip.CurrentBallDataIdx );
            conf.NextBallData = lbData.GetBallData( gip.NextBallDataIdx );

            for ( int i = 0; i < gip.GridBallDataIdx.Count; ++i )
            {
                gridBallData.Add( lbData.GetBallData( gip.GridBallDataIdx[ i ], true ) );
            }
        }
        else if ( pData.TotalGameCount == 0 )
        {
            conf.CurrentBallData = lbData.GetBallData( lbData.FtueCurrentBallDataIdx );
            conf.NextBallData = lbData.GetBallData( lbData.FtueNextBallDataIdx );

            for ( int i = 0; i < lbData.FtueGridBallDataIdx.Count; ++i )
            {
                gridBallData.Add( lbData.GetBallData( lbData.FtueGridBallDataIdx[ i ] ) );
            }
        }
        else
        {
            List<WeightedValue<BallData>> forRandomizations = new List<WeightedValue<BallData>>();

            conf.CurrentBallData = lbData.GetNextBallData( forRandomizations );
            conf.NextBallData = lbData.GetNextBallData( forRandomizations, conf.CurrentBallData );

            for ( int i = UnityEngine.Random.Range( lbData.MinInitBallCount, lbData.MaxInitBallCount ); i > 0; --i )
            {
                gridBallData.Add( lbData.GetNextBallData( forRandomizations ) );
            }
        }

        conf.GridBallData = gridBallData;

        gip.Valid = true;
        gip.Endless = endless;

        this.SkipGameStartAd = false;

        this._game.Setup( conf );
    }

    public void ShowFB()
    {
        Application.OpenURL( "https://facebook.example/studio/" );
    }

    public void ShowTwitter()
    {
        Application.OpenURL( "https://twitter.example/studio" );
    }

    public void GoToEasterEggPrompt()
    {
        ProfileData pData = Profile.Instance.Data;

#if UNITY_ANALYTICS && !UNITY_EDITOR
        Analytics.CustomEvent( "eastereggprompt", new Dictionary<string, object> { { "player_iaps", pData.IAPCount }, { "player_totalgames", pData.TotalGameCount }, { "player_sessions", pData.SessionCount }, { "player_playtime", pData.PlayTime } } );
#endif

        PopupPrompt popup = FlowManager.Instance.PopupPrompt;

        PromptButton.PromptButtonData yesButtonData = new PromptButton.PromptButtonData
        {
            Caption = "txt_goto_facebook",
            Sprite = _easterEggPopupBtnSprite,
            ShowHighlight = true,
            OnClick = () =>
            {
#if UNITY_ANALYTICS && !UNITY_EDITOR
                Analytics.CustomEvent( "eastereggfb", new Dictionary<string, object> { { "player_iaps", pData.IAPCount }, { "player_totalgames", pData.TotalGameCount }, { "player_sessions", pData.SessionCount }, { "player_playtime", pData.PlayTime } } );
#endif

                FlowManager.Instance.HidePopup();

                this.ShowFB();
            }
        };

        PromptButton.PromptButtonData cancelButtonData = new PromptButton.PromptButtonData
        {
            Caption = "txt_cancel",
            OnClick = () => { FlowManager.Instance.HidePopup(); }
        };

        popup.Setup( "txt_easteregg_title", "txt_easteregg_msg".Localize( LiveBalancingManager.Instance.Data.EasterEggPermanentExtraLaps ), () => { FlowManager.Instance.HidePopup(); }, cancelButtonData, yesButtonData );

        FlowManager.Instance.ShowPopup( popup );
    }

    public void GoToSettings()
    {
        FlowManager.Instance.ShowPopup( FlowManager.Instance.PopupSettings );
    }

    public void ShowLeaderboards()
    {
        SocialManager.Instance.ShowLeaderboards();
    }

    public void ToggleRecording()
    {
        if ( RecordingFacade.IsAvailable() )
        {
            LocalSettings.UseRecording = !LocalSettings.UseRecording;
            this._recordingOn.SetActive( LocalSettings.UseRecording );
            this._recordingOff.SetActive( !LocalSettings.UseRecording );
        }
    }

    public void ShowMoreGames()
    {
        ProfileData pData = Profile.Instance.Data;

#if UNITY_ANALYTICS && !UNITY_EDITOR
        Analytics.CustomEvent("moregames", new Dictionary<string, object> { { "player_iaps", pData.IAPCount }, { "player_totalgames", pData.TotalGameCount }, { "player_sessions", pData.SessionCount } } );
#endif

        Application.OpenURL( "https://store.example/apps/dev?id=0000000000000000000" );
    }

    public void ClickLogo()
    {
        if ( this._easterEggClickCounter == 0 )
        {
            this._easterEggClickTimeStamp = Time.time;
        }

        if ( ( Time.time - this._easterEggClickTimeStamp ) <= this._easterEggClickTime )
        {
            this._easterEggClickCounter++;

            if ( this._easterEggClickCounter >= this._easterEggClickCount )
            {
                this._easterEggClickCounter = 0;
                ProfileData pData = Profile.Instance.Data;

                if ( !pData.EasterEggFlag )
                {
#if UNITY_ANALYTICS && !UNITY_EDITOR
                    Analytics.CustomEvent( "easteregg", new Dictionary<string, object> { { "player_iaps", pData.IAPCount }, { "player_totalgames", pData.TotalGameCount }, { "player_sessions", pData.SessionCount }, { "player_playtime", pData.PlayTime } } );
#endif
                }

                pData.EasterEggFlag = true;
                FlowManager.Instance.Refresh();

                this._easterEggSFX.Play();
                Handheld.Vibrate();
            }
        }
        else
        {
            this._easterEggClickCounter = 1;
            this._easterEggClickTimeStamp = Time.time;
        }
    }

    private void Update()
    {
        if ( Input.GetKeyUp( KeyCode.Escape ) && FlowManager.Instance.IsCurrentMenu( this ) )
        {
            Debug.Log( "QUIT" );
            Application.Quit();
        }
    }
}
