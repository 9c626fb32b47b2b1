/*
 * Asset holding the background sprite that the menu customizer broadcasts.
 */
using UnityEngine;

namespace Lorvatia.Configuration
{
    [CreateAssetMenu(menuName = "General/Menu")]
    public class MenuConfiguration : ScriptableObject
    {
        public Sprite backgroundImage;
    }
}
