using UnityEngine;

namespace Lorvatia.Configuration
{
    /// <summary>
    /// Stores card configuration data. Used to initialize a drag card
    /// </summary>
    [CreateAssetMenu(menuName = "App1/Module1DragCard")]
    public class DragCardConfiguration : BaseCardConfiguration
    {
        /// <summary>
        /// -1 marks a card without a value; DragCard skips value audio for it. Sorting still treats
        /// -1 as a normal number.
        /// </summary>
        [SerializeField]
        protected float sortValue = -1.0f;

        public float GetSortValue()
        {
            return sortValue;
        }

        public override string GetFormattedText()
        {
            // Uses the current culture's ToString, so a fractional value such as 2.5 may show as
            // "2,5".
            return GetSortValue().ToString();
        }
    }
}
