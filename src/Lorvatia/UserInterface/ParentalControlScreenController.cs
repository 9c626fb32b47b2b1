/*
 * Runs the parental-control screen. While it is enabled, it switches the main menu to landscape,
 * pauses the lock-down countdown, and shows the minutes left on a slider and label. Slider changes
 * are tracked, mirrored into the label and sent to GameManager as a limit in seconds. Focused time
 * accumulates here and in the save game. A GoBackMessage resumes the countdown, reports that time
 * and returns to the main menu.
 */
using Assets.Scripts.EventMessages;
using Assets.Scripts.Services;
using Assets.UnityLib.EventAggregator;
using Lorvatia.Configuration;
using Lorvatia.Tracking;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Lorvatia.UserInterface {
  public class ParentalControlScreenController : MonoBehaviourWithEvents, ISubscriber<GoBackMessage> {
    /// <summary>
    /// Focused seconds since the screen was last enabled or left through GoBackMessage; sent to
    /// tracking as the time spent.
    /// </summary>
    protected float playedSeconds;

    [SerializeField]
    private LocalizedTextComponent timeLimitForLockDownText;
    [SerializeField]
    private Slider timeLimitForLockDownSlider;

    private ISaveGameService _saveGameService;
    private SaveGameBase _saveGame;

    /// <summary>
    /// Last slider value in minutes, or -1 when the value was zero or below; -1 is passed on to
    /// GameManager without scaling.
    /// </summary>
    float timeLimitForLockDown = -1;

    public ParentalControlScreenController() {
    }

    void Start() {
      _saveGameService = ServiceLocator.Instance.Resolve<ISaveGameService>();
      _saveGame = _saveGameService.Get<SaveGameBase>( );
    }

    void OnEnable() {
      playedSeconds = 0;

      MainMenuScreen mainMenuScreen = ScreenManager.Instance.GetScreen<MainMenuScreen>( "MainMenu" );
      mainMenuScreen.ResetToLandscape( );

      if ( timeLimitForLockDownSlider != null ) {
        // The value is set before the listener is added, so this assignment does not run
        // OnTimeSliderValueChanged; the direct call below only refreshes the label, without
        // tracking or storing a limit.
        timeLimitForLockDownSlider.value = GameManager.GetTimeLeftUntilAppLockDownInMinutes( );
        timeLimitForLockDownSlider.onValueChanged.AddListener( OnTimeSliderValueChanged );
        OnTimeLimitForLockDownValueChanged( GameManager.GetTimeLeftUntilAppLockDownInMinutes( ) );
      }

      GameManager.PauseCountingForLockDown = true;
    }

    void OnDisable() {
      MainMenuScreen mainMenuScreen = ScreenManager.Instance.GetScreen<MainMenuScreen>( "MainMenu" );
      mainMenuScreen.ResetToCity( );

      if ( timeLimitForLockDownSlider != null ) {
        // Removing the listener keeps a later re-enable from adding it a second time.
        timeLimitForLockDownSlider.onValueChanged.RemoveListener( OnTimeSliderValueChanged );
      }
    }

    void Update( ) {
      if ( isActiveAndEnabled && GameManager.ApplicationHasFocus( ) ) {
        // The guard stops adding once another frame could push the sum toward infinity; the same
        // holds for the save-game total below.
        if ( playedSeconds < float.MaxValue - Time.deltaTime ) {
          playedSeconds += Time.deltaTime;
        }

        if ( _saveGame.timeInParentalControlScreen < float.MaxValue - Time.deltaTime ) {
          _saveGame.timeInParentalControlScreen += Time.deltaTime;
        }
      }
    }

    private void HideScreen() {
      GetMyScreen( ).Hide( null );
    }

    private ParentalControlScreen GetMyScreen() {
      return UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<ParentalControlScreen>("ParentalControlScreen");
    }

    public void HandleMessage( GoBackMessage message ) {
      GameManager.DeactivateAllScreens();

      GameManager.PauseCountingForLockDown = false;

      GameManager.TrackingController.TrackAreaExit( TrackingEventPart.ParentalControl, TrackingEventPart.INVALID, playedSeconds );
      playedSeconds = 0;

      MainMenuScreen mainMenuScreen = ScreenManager.Instance.GetScreen<MainMenuScreen>( "MainMenu" );
      mainMenuScreen.Show( delegate( ) {
        Debug.Log( "Go back to main menu." );
        HideScreen( );
      } );
    }

    public void OnTimeSliderValueChanged( float newValue ) {
      GameManager.TrackingController.TrackValue( TrackingEventPart.ParentalControl, TabId.Timelimit, newValue );

      OnTimeLimitForLockDownValueChanged( newValue );

      if ( timeLimitForLockDown < 0 ) {
        GameManager.SetTimeLimitForLockDown( -1 );
      } else {
        // Minutes become seconds: a slider value of 15 gives a limit of 900, while 0 gives -1.
        GameManager.SetTimeLimitForLockDown( timeLimitForLockDown * 60 );
      }
    }

    public void OnTimeLimitForLockDownValueChanged( float newValue ) {
      if ( newValue <= 0 ) {
        timeLimitForLockDown = -1;
      } else {
        timeLimitForLockDown = newValue;
      }

      if ( timeLimitForLockDownText != null ) {
        // Values below 1 show zero minutes even when a fraction such as 0.5 was stored; values
        // from 1 up to below 2 use the singular word.
        if ( newValue < 1 ) {
          timeLimitForLockDownText.text = "0 Minuten";
        } else if ( newValue < 2 ) {
          timeLimitForLockDownText.text = timeLimitForLockDown + " Minute";
        } else {
          timeLimitForLockDownText.text = timeLimitForLockDown + " Minuten";
        }
      }
    }
  }
}
