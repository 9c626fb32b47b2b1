/*
 * Loads every module configuration asset from Resources when the component wakes and keeps them in
 * a dictionary keyed by module config id. enumArray and configArray are paired by index in the
 * inspector. Awake loads synchronously, logs the elapsed real time, and sets the ready flag that
 * GameManager polls before it starts the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Lorvatia.Configuration
{
    public class ConfigurationManager : MonoBehaviour
    {
        [SerializeField]
        private ModuleConfigId[] enumArray;
        [SerializeField]
        private string[] configArray;
        private bool isReady;

        private Dictionary<ModuleConfigId, ModuleConfiguration> configDict = new Dictionary<ModuleConfigId, ModuleConfiguration>();

        void Awake()
        {
            float tempTime = Time.realtimeSinceStartup;

            LoadConfig(enumArray, configArray);

            tempTime = Time.realtimeSinceStartup - tempTime;

            Debug.Log("config loaded after seconds: " + tempTime);

            isReady = true;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an id that was not listed in enumArray.
        /// </summary>
        public ModuleConfiguration GetModuleConfiguration(ModuleConfigId configId)
        {
            return configDict[configId];
        }

        public bool IsReady()
        {
            return isReady;
        }

        /// <summary>
        /// Both arrays must line up index by index, and configArray must be at least as long as
        /// configIds. A later duplicate id overwrites an earlier one, and a failed load stores null.
        /// </summary>
        private void LoadConfig(ModuleConfigId[] configIds, string[] paths)
        {
            for(int i = 0; i < configIds.Length; i++)
            {
                ModuleConfiguration config = Resources.Load<ModuleConfiguration>(paths[i]);
                configDict[configIds[i]] = config;
            }
            isReady = true;
        }

        /// <summary>
        /// Loads one asset after another, yielding a frame while each request is pending, and sets
        /// the ready flag only after the last one is stored.
        /// </summary>
        private IEnumerator LoadConfigAsync(ModuleConfigId[] configIds, string[] paths)
        {
            for(int i = 0; i < configIds.Length; i++)
            {
                ResourceRequest rq = Resources.LoadAsync<ModuleConfiguration>(paths[i]);
                while(!rq.isDone || rq.asset == null)
                {
                    Debug.Log(configIds.ToString());
                    yield return null;
                }
                configDict[configIds[i]] = (ModuleConfiguration) rq.asset;
            }
            isReady = true;
        }
    }
}
