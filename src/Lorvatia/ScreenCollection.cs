using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Lorvatia
{
    /// <summary>
    /// Contains a collection of screens like "strip" animations.
    /// Should be applied to the root of the animation / strip object.
    /// </summary>
    public class ScreenCollection : MonoBehaviour
    {
        /// <summary>
        /// Enables all contained screens when the object is enabled.
        /// </summary>
        private void OnEnable()
        {
            // screens is filled from the inspector; a null list or entry throws here.
            foreach (var screen in screens)
            {
                screen.enabled = true;
            }
        }

        public List<BaseScreen> screens;
    }
}
