/*
 * Overlay screen whose Show and Hide pass straight to BaseScreen.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Lorvatia.UserInterface
{
    public class FullVersionOverlay : BaseScreen
    {
        public override void Show(System.Action onDone = null)
        {
            base.Show(onDone);
        }

        public override void Hide(System.Action onDone = null)
        {
            base.Hide(onDone);
        }
    }
}
