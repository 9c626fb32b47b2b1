/*
 * Screen whose Hide passes straight to BaseScreen.
 */
using System;
using UnityGameBase.Core.XUI;

namespace Lorvatia.UserInterface
{
    public class IngameModuleScreen : BaseScreen
    {
        public override void Hide(Action onDone = null)
        {
            base.Hide(onDone);
        }
    }
}
