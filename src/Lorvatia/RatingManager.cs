/*
 * Component exposing the rating screen configuration set in the inspector; its check for showing
 * the screen returns false.
 */
using Lorvatia.Configuration;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Lorvatia
{
    public class RatingManager : MonoBehaviour
    {
        [SerializeField]
        protected RatingScreenConfiguration configuration;

        public RatingScreenConfiguration Configuration
        {
            get { return configuration; }
        }

        public bool ShouldScreenBeShown()
        {
            return false;
        }
    }
}
