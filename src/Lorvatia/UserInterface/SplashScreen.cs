/*
 * XUI screen for the splash; Show and Hide just forward to BaseScreen, passing the optional
 * completion callback through.
 */
namespace Lorvatia.UserInterface
{
    using System;
    using UnityGameBase.Core.XUI;

    public class SplashScreen : BaseScreen
    {
        #region screen methods

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
        }

        public override void Hide(Action onDone = null)
        {
            base.Hide(onDone);
        }

        #endregion
    }
}
