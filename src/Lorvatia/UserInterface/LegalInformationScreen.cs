/*
 * Screen that, after the base Show, asks the registered view service to adjust the header bar for
 * the view name it reports.
 */
using System;
using Assets.Scripts.Services;
using UnityGameBase.Core.XUI;

namespace Lorvatia.UserInterface
{
    public class LegalInformationScreen : BaseScreen, IGameView
    {
        public string ViewName
        {
            get { return "LegalInformationView"; }
        }

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
            var viewService = ServiceLocator.Instance.Resolve<IViewService>();
            // No null check is made, so an IViewService must be registered before this screen is
            // shown.
            viewService.UpdateHeaderBarElements(this);
        }
    }
}
