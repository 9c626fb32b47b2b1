/*
 * Tracks entry, start and exit of the shop. It plays an intro voice on the first show and a return
 * voice after that. While open, it counts focused seconds and sends them with the exit event.
 */
using System;
using Lorvatia.Audio;
using Lorvatia.Tracking;
using UnityEngine;
using UnityGameBase.Core.XUI;


namespace Lorvatia.UserInterface {
  public class ShopScreen : BaseScreen {
    protected float playedSeconds;

    /// <summary>
    /// Static, so it holds the open state of whichever shop screen was last shown or hidden.
    /// </summary>
    public static bool shopIsOpened = false;
    private bool       openedFirstTime = true;

    public override void Show( Action onDone = null ) {
      playedSeconds = 0;

      GameManager.TrackingController.TrackAreaEnter( TrackingEventPart.Shop, TrackingEventPart.INVALID, TrackingEventPart.INVALID, false );
      GameManager.TrackingController.TrackAreaStart( TrackingEventPart.Shop );

      base.Show( onDone );

      shopIsOpened = true;

      if(openedFirstTime) {
        openedFirstTime = false;
        GameManager.audioController.Play( AudioFile.Shop_Into, AudioCategory.Voice );
      }else {
        GameManager.audioController.Play( AudioFile.Shop_Return, AudioCategory.Voice );
      }
    }

    private void Update() {
      if(shopIsOpened && !openedFirstTime && GameManager.ApplicationHasFocus() ) {
        if(playedSeconds < float.MaxValue - Time.deltaTime) {
          playedSeconds += Time.deltaTime;
        }
      }
    }

    public override void Hide( Action onDone = null ) {
      // The exit is tracked only after a Show, so hiding a closed shop reports nothing.
      if(shopIsOpened) {
        GameManager.TrackingController.TrackAreaExit( TrackingEventPart.Shop, TrackingEventPart.INVALID, playedSeconds );
        playedSeconds = 0;
      }

      shopIsOpened = false;

      base.Hide( onDone );
    }
  }
}
