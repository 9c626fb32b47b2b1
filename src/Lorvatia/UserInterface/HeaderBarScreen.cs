/*
 * A BaseScreen whose Show and Hide pass straight to the base. GetController finds the
 * HeaderBarScreenController among its children and caches it.
 */
using System;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Lorvatia.UserInterface
{
    public class HeaderBarScreen : BaseScreen
    {
        protected HeaderBarScreenController controller;

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
        }

        public override void Hide(Action onDone = null)
        {
            base.Hide(onDone);
        }

        public HeaderBarScreenController GetController()
        {
            // Searches only while the cache is empty or destroyed; if no controller exists, the
            // result is null.
            if (controller == null)
            {
                controller = gameObject.GetComponentInChildren<HeaderBarScreenController>();
            }

            return controller;
        }
    }
}
