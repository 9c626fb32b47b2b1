/*
 * Result screen whose Show and Hide overrides only forward to BaseScreen, passing the callback
 * along.
 */
using System;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Lorvatia.UserInterface {
  public class ResultScreen : BaseScreen {
    public override void Show( Action onDone = null ) {
      base.Show( onDone );
    }

    public override void Hide( Action onDone = null ) {
      base.Hide( onDone );
    }
  }
}
