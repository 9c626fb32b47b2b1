/*
 * A BaseScreen whose Show and Hide pass straight to the base. GetController finds the
 * ConstructionModuleScreenController among its children and caches it.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Lorvatia.UserInterface
{
    public class ConstructionModuleScreen : BaseScreen
    {
        protected ConstructionModuleScreenController controller;

        public override void Show(System.Action onDone = null)
        {
            base.Show(onDone);
        }

        public override void Hide(System.Action onDone = null)
        {
            base.Hide(onDone);
        }
        
        public ConstructionModuleScreenController GetController()
        {
            // Searches only while the cache is empty or destroyed; if no controller exists, every
            // call searches again and returns null.
            if (controller == null)
            {
                controller = gameObject.GetComponentInChildren<ConstructionModuleScreenController>();
            }

            return controller;
        }
    }
}
