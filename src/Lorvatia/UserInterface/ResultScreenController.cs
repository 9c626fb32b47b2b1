/*
 * Reveals four thalers and then plays a reward voice after a module finishes. A result from
 * AchievementManager is stored and the sequence starts at Mouse. Each IterateAnimation call plays
 * the current step and advances it, and later steps run only when PlayNextThalerAnimation raises
 * its static event. The order is Mouse, Owl, Hare, Bee, RewardVoice, then Disable until the next
 * result. The close, repeat and shop buttons stop voice playback before raising static events,
 * hiding the screen or loading the shop scene.
 */
using Lorvatia.Audio;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Lorvatia.UserInterface {
  public class ResultScreenController : MonoBehaviour {
    public delegate void ResultScreenEvent();

    public static event ResultScreenEvent OnResultScreenClose;
    public static event ResultScreenEvent OnResultScreenRepeat;

    /// <summary>
    /// Index 0 marks the mouse-only line as played, 1 the mouse-and-owl line, and 2 the mouse, owl
    /// and hare line. Being static, the flags are shared by every instance and persist across
    /// results for the life of the program.
    /// </summary>
    private static bool[] gotRewards = new bool[3];

    [Header( "Mouse Thaler" )]
    [SerializeField]
    private GameObject mouseThaler;
    [SerializeField]
    private Sprite    mouseThalerGold;
    [SerializeField]
    private Sprite    mouseThalerGrey;
    [Header( "Owl Thaler" )]
    [SerializeField]
    private GameObject owlThaler;
    [SerializeField]
    private Sprite    owlThalerGold;
    [SerializeField]
    private Sprite    owlThalerGrey;
    [Header( "Hare Thaler" )]
    [SerializeField]
    private GameObject hareThaler;
    [SerializeField]
    private Sprite    hareThalerGold;
    [SerializeField]
    private Sprite    hareThalerGrey;
    [Header( "Bee Thaler" )]
    [SerializeField]
    private GameObject beeThaler;
    [SerializeField]
    private Sprite    beeThalerGold;
    [SerializeField]
    private Sprite    beeThalerGrey;

    private int numberOfRuns;

    /// <summary>
    /// Steps in play order; Disable means no sequence is running, and it makes IterateAnimation
    /// return at once.
    /// </summary>
    private enum AnimationScreenSteps {
      Disable,
      Mouse,
      Owl,
      Hare,
      Bee,
      RewardVoice
    }

    /// <summary>
    /// Starting at Disable makes any next-animation event that arrives before a result do nothing.
    /// </summary>
    private AnimationScreenSteps animationScreenStep = AnimationScreenSteps.Disable;

    /// <summary>
    /// Result of the latest finished module, read by every step of the sequence.
    /// </summary>
    private AchievementResult lastResult;

    public void Awake( ) {
      // Both events are static, so they keep this instance referenced until OnDestroy removes the
      // handlers.
      AchievementManager.OnModuleFinishedAchievementResult += ModuleFinished;
      PlayNextThalerAnimation.OnNextAnimationEvent += PlayNextAnimation;
    }

    void OnDestroy() {
      AchievementManager.OnModuleFinishedAchievementResult -= ModuleFinished;
      PlayNextThalerAnimation.OnNextAnimationEvent -= PlayNextAnimation;
    }

    private void ModuleFinished( AchievementResult achievementResult ) {
      lastResult = achievementResult;
      StartAnimation( );
    }

    private void StartAnimation( ) {
      animationScreenStep = AnimationScreenSteps.Mouse;

      // Plays the mouse step right away and leaves the step at Owl for the next event.
      IterateAnimation( );
    }

    private void IterateAnimation( ) {
      if ( animationScreenStep == AnimationScreenSteps.Disable ) {
        return;
      }

      // The current step plays before the advance, so each call shows one step and moves to the
      // following one. A call at RewardVoice plays the voice and sets Disable.
      PlayCurrentThalerAnimation();

      if( animationScreenStep == AnimationScreenSteps.Mouse) {
        animationScreenStep = AnimationScreenSteps.Owl;
      }

      else if( animationScreenStep == AnimationScreenSteps.Owl ) {
        animationScreenStep = AnimationScreenSteps.Hare;
      }

      else if( animationScreenStep == AnimationScreenSteps.Hare) {
        animationScreenStep = AnimationScreenSteps.Bee;
      }

      else if(animationScreenStep == AnimationScreenSteps.Bee) {
        animationScreenStep = AnimationScreenSteps.RewardVoice;
      }

      else if( animationScreenStep == AnimationScreenSteps.RewardVoice ) {
        animationScreenStep = AnimationScreenSteps.Disable;
      }
    }

    private void PlayCurrentThalerAnimation( ) {
      // Unity's object test makes a missing or destroyed thaler show nothing for its step, yet
      // IterateAnimation still advances past it.
      if ( animationScreenStep == AnimationScreenSteps.Mouse && mouseThaler ) {
        ShowMouseThaler( lastResult.mouseThalerAchieved );
      }

      if ( animationScreenStep == AnimationScreenSteps.Owl && owlThaler ) {
        ShowOwlThaler( lastResult.owlThalerAchieved );
      }

      if ( animationScreenStep == AnimationScreenSteps.Hare && hareThaler ) {
        ShowHareThaler( lastResult.hareThalerAchieved );
      }

      if ( animationScreenStep == AnimationScreenSteps.Bee && beeThaler ) {
        ShowBeeThaler( lastResult.beeThalerAchieved );
      }

      if(animationScreenStep == AnimationScreenSteps.RewardVoice) {
        PlayRewardSound( lastResult );
      }
    }

    private void PlayNextAnimation( ) {
      IterateAnimation( );
    }

    private void ShowMouseThaler( bool achieved ) {
      if ( achieved ) {
        // The child named Image gets the gold or grey sprite, and the Animator's Variant parameter
        // is set to 1 when achieved or 0 when not.
        mouseThaler.transform.FindChild( "Image" ).GetComponent<Image>( ).sprite = mouseThalerGold;
        mouseThaler.GetComponent<Animator>( ).SetInteger( "Variant", 1 );
      } else {
        mouseThaler.transform.FindChild( "Image" ).GetComponent<Image>( ).sprite = mouseThalerGrey;
        mouseThaler.GetComponent<Animator>( ).SetInteger( "Variant", 0 );
      }
    }

    private void ShowOwlThaler( bool achieved ) {
      if ( achieved ) {
        owlThaler.transform.FindChild( "Image" ).GetComponent<Image>( ).sprite = owlThalerGold;
        owlThaler.GetComponent<Animator>( ).SetInteger( "Variant", 1 );
      } else {
        owlThaler.transform.FindChild( "Image" ).GetComponent<Image>( ).sprite = owlThalerGrey;
        owlThaler.GetComponent<Animator>( ).SetInteger( "Variant", 0 );
      }
    }

    private void ShowHareThaler( bool achieved ) {
      if ( achieved ) {
        hareThaler.transform.FindChild( "Image" ).GetComponent<Image>( ).sprite = hareThalerGold;
        hareThaler.GetComponent<Animator>( ).SetInteger( "Variant", 1 );
      } else {
        hareThaler.transform.FindChild( "Image" ).GetComponent<Image>( ).sprite = hareThalerGrey;
        hareThaler.GetComponent<Animator>( ).SetInteger( "Variant", 0 );
      }
    }

    private void ShowBeeThaler( bool achieved ) {
      if ( achieved ) {
        beeThaler.transform.FindChild( "Image" ).GetComponent<Image>( ).sprite = beeThalerGold;
        // The bee uses Variant 2 when achieved, where the other three thalers use 1.
        beeThaler.GetComponent<Animator>( ).SetInteger( "Variant", 2 );
      } else {
        beeThaler.transform.FindChild( "Image" ).GetComponent<Image>( ).sprite = beeThalerGrey;
        beeThaler.GetComponent<Animator>( ).SetInteger( "Variant", 0 );
      }
    }

    private void PlayRewardSound( AchievementResult result ) {
      // With no thaler achieved, no voice plays at all, PlayFinalSound included.
      if (result.beeThalerAchieved || result.hareThalerAchieved || result.mouseThalerAchieved || result.owlThalerAchieved ) {
        // The bee takes precedence: the generic line, then the bee line, then the final line, each
        // started from the previous one's callback, and no flag is set.
        if ( result.beeThalerAchieved ) {
          GameManager.audioController.Play( AudioFile.Reward_Generic, AudioCategory.Voice, delegate {
            GameManager.audioController.Play( AudioFile.Reward_Bee, AudioCategory.Voice, PlayFinalSound );
          } );
        } else if(!gotRewards[0] && result.mouseThalerAchieved && !result.beeThalerAchieved && !result.hareThalerAchieved && !result.owlThalerAchieved) {
          GameManager.audioController.Play( AudioFile.Reward_Mouse, AudioCategory.Voice, PlayFinalSound );
          gotRewards[0] = true;
        } else if ( !gotRewards[1] && result.mouseThalerAchieved && !result.beeThalerAchieved && !result.hareThalerAchieved && result.owlThalerAchieved ) {
          GameManager.audioController.Play( AudioFile.Reward_Mouse_Owl, AudioCategory.Voice, PlayFinalSound );
          gotRewards[1] = true;
        } else if ( !gotRewards[2] && result.mouseThalerAchieved && !result.beeThalerAchieved && result.hareThalerAchieved && result.owlThalerAchieved ) {
          GameManager.audioController.Play( AudioFile.Reward_Mouse_Owl_Hare, AudioCategory.Voice, PlayFinalSound );
          gotRewards[2] = true;
        } else {
          GameManager.audioController.Play( AudioFile.Reward_Generic, AudioCategory.Voice, PlayFinalSound );
        }
      }
    }

    /// <summary>
    /// Closing voice line, chained after whichever reward line plays.
    /// </summary>
    private void PlayFinalSound( ) {
      GameManager.audioController.Play( AudioFile.Reward_Finish_Overview, AudioCategory.Voice );
    }

    protected void ShowScreen() {

      GetMyScreen().Show( null );
    }

    protected void HideScreen() {

      GetMyScreen().Hide( null );
    }

    /// <summary>
    /// Looks the screen up by its registered name on every call rather than caching it.
    /// </summary>
    protected ResultScreen GetMyScreen() {
      return UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<ResultScreen>("ResultScreen");
    }

    public void ClickedClose( ) {
      // Stopping the voice category first silences any reward line still playing before the screen
      // closes.
      GameManager.audioController.StopPlayback( AudioCategory.Voice );

      if ( OnResultScreenClose != null ) {
        OnResultScreenClose( );
      }

      HideScreen();
    }

    public void ClickedRepeat( ) {
      GameManager.audioController.StopPlayback( AudioCategory.Voice );

      if ( OnResultScreenRepeat != null ) {
        OnResultScreenRepeat( );
      }

      HideScreen();
    }

    public void ClickedShop( ) {
      // Returns while a scene transition is running, so repeated taps do not start another load;
      // the screen is not hidden here.
      if (UnityGameBase.Game.Instance.sceneTransition.IsInTransition)
        return;

      GameManager.audioController.StopPlayback( AudioCategory.Voice );

      UnityGameBase.Game.Instance.sceneTransition.LoadScene("ShopScene" );
    }
  }
}
