/*
 * Asset listing the main menu's modules, each with a sprite, text and scene name, exposed through
 * a read-only property.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lorvatia.Configuration
{
    [CreateAssetMenu(menuName = "General/MainMenuConfiguration")]
    public class MainMenuConfiguration : ScriptableObject, IMainMenuConfiguration
    {
        [SerializeField]
        public List<Module> modules;

        public List<Module> Modules
        {
            get { return modules; }
        }
    }
}
