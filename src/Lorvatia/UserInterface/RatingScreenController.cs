using System;
using System.Text;
using Assets.Scripts.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Lorvatia.UserInterface {
  public class RatingScreenController : MonoBehaviour {
    [SerializeField]
    protected GameObject likeAppOverlay;
    [SerializeField]
    protected GameObject gotoStoreOverlay;
    [SerializeField]
    protected GameObject supportEmailOverlay;
    [SerializeField]
    protected Text supportEmailAddressText;

    private ISaveGameService _saveGameService;

    void Start() {
      supportEmailAddressText.text = GameManager.RatingManager.Configuration.supportEmailAddress;

      _saveGameService = ServiceLocator.Instance.Resolve<ISaveGameService>( );
    }

    void OnEnable() {
      ShowLikeAppOverlay();
    }

    public void HideScreen() {
      GetMyScreen().Hide( null );
    }

    private RatingScreen GetMyScreen() {
      return UnityGameBase.Core.XUI.ScreenManager.Instance.GetScreen<RatingScreen>("RatingScreen");
    }

    protected string GetAppStoreURL() {
      string appStoreURL = string.Empty;

#if UNITY_EDITOR
      Debug.LogError( "Cannot open app store URL because it is not implemented for editor mode!" );
#elif UNITY_ANDROID
      appStoreURL = "market://details?id=" + GameManager.RatingManager.Configuration.androidAppId;
#endif

      return appStoreURL;
    }

    protected void ShowLikeAppOverlay() {
      HideAllOverlays();
      likeAppOverlay.SetActive( true );
    }

    public void ShowGotoStoreOverlay() {
      SaveGameBase saveGame = _saveGameService.Get<SaveGameBase>( );
      saveGame.showedRatingScreen = true;

      HideAllOverlays();
      gotoStoreOverlay.SetActive( true );
    }

    public void ShowSupportEmailOverlay() {
      SaveGameBase saveGame = _saveGameService.Get<SaveGameBase>( );
      saveGame.showedRatingScreen = true;

      HideAllOverlays();
      supportEmailOverlay.SetActive( true );
    }

    public void HideAllOverlays() {
      likeAppOverlay.SetActive( false );
      gotoStoreOverlay.SetActive( false );
      supportEmailOverlay.SetActive( false );
    }

    public void GotoAppStore() {
      string appStoreURL = GetAppStoreURL();
      Application.OpenURL( appStoreURL );

      HideScreen();
    }

    public void OpenSupportEmail() {
      string subject = WWW.EscapeURL(GameManager.RatingManager.Configuration.supportEmailSubject).Replace("+","%20");
      string body = WWW.EscapeURL(GameManager.RatingManager.Configuration.supportEmailBody).Replace("+","%20");

      StringBuilder stringBuilder = new StringBuilder();
      stringBuilder.Append( "mailto:" ).Append( GameManager.RatingManager.Configuration.supportEmailAddress );
      stringBuilder.Append( "?subject=" ).Append( subject );
      stringBuilder.Append( "&body=" ).Append( body );
      Application.OpenURL( stringBuilder.ToString( ) );

      HideScreen();
    }
  }
}
