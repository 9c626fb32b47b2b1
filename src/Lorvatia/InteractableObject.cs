using UnityEngine;

namespace Lorvatia
{
    public class InteractableObject : MonoBehaviour
    {
        protected SpriteRenderer SRenderer;

        public Sprite Sprite
        {
            get { return GetSpriteRenderer().sprite; }
            set { GetSpriteRenderer().sprite = value; }
        }

        /// <summary>
        /// Looks up the SpriteRenderer on first use and caches it, so the Sprite property works
        /// even before Awake has run.
        /// </summary>
        protected SpriteRenderer GetSpriteRenderer()
        {
            if (SRenderer == null)
            {
                SRenderer = GetComponent<SpriteRenderer>();
            }
            return SRenderer;
        }
    }
}
