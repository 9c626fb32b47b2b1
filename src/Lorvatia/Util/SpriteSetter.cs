/*
 * Sets this object's SpriteRenderer to a sprite picked by index from a serialized array.
 */
using UnityEngine;

namespace Lorvatia.Util
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class SpriteSetter : MonoBehaviour
    {
        [SerializeField]
        private Sprite[] _sprites = null;

        private SpriteRenderer _spriteRenderer = null;
        /// <summary>
        /// Fetches the renderer on first use and caches it; RequireComponent ensures one exists.
        /// </summary>
        protected SpriteRenderer SpriteRenderer
        {
            get
            {
                if (!_spriteRenderer)
                {
                    _spriteRenderer = GetComponent<SpriteRenderer>();
                }

                return _spriteRenderer;
            }
        }

        public void SetSprite(int index)
        {
            // An index at or past the array length is ignored and the sprite stays as it was; with
            // 3 sprites, index 3 does nothing.
            if (index < _sprites.Length)
            {
                SpriteRenderer.sprite = _sprites[index];
            }

        }
    }
}
