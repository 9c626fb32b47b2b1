/*
 * Screen for the parental control area that, after the base show, asks the view service to update
 * the header bar elements for its "ParentalControlView" view.
 */
using System;
using Assets.Scripts.EventMessages;
using Assets.UnityLib.EventAggregator;
using Lorvatia.Tracking;
using UnityEngine;
using UnityGameBase.Core.XUI;
using Assets.Scripts.Services;

namespace Lorvatia.UserInterface
{
    public class ParentalControlScreen : BaseScreen, IGameView
    {
        public string ViewName { get { return "ParentalControlView";} }

        public override void Show(System.Action onDone = null)
        {
            base.Show(onDone);
            
            var viewService = ServiceLocator.Instance.Resolve<IViewService>();
            viewService.UpdateHeaderBarElements(this);
        }
    }
}
