/*
 * Rating screen whose Show and Hide pass straight to BaseScreen; it finds the
 * RatingScreenController among its children on first request and caches it.
 */
using System;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Lorvatia.UserInterface {
  public class RatingScreen : BaseScreen {
    protected RatingScreenController controller;

    public override void Show( Action onDone = null ) {
      base.Show( onDone );
    }

    public override void Hide( Action onDone = null ) {
      base.Hide( onDone );
    }

    public RatingScreenController GetController() {
      if(controller == null) {
        controller = gameObject.GetComponentInChildren<RatingScreenController>( );
      }

      return controller;
    }
  }
}
