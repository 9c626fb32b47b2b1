using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Lorvatia.Configuration
{
    /// <summary>
    /// Loads module configurations from Resources by pairing enumArray[i] with configArray[i].
    /// </summary>
    public class ConfigurationManager : MonoBehaviour
    {
        [SerializeField]
        private ModuleConfigId[] enumArray;
        [SerializeField]
        private string[] configArray;
        private bool isReady;

        private Dictionary<ModuleConfigId, ModuleConfiguration> configDict = new Dictionary<ModuleConfigId, ModuleConfiguration>();

        /// <summary>
        /// Loads synchronously, so IsReady is already true once Awake returns.
        /// </summary>
        void Awake()
        {
            float tempTime = Time.realtimeSinceStartup;

            LoadConfig(enumArray, configArray);

            tempTime = Time.realtimeSinceStartup - tempTime;

            Debug.Log("config loaded after seconds: " + tempTime);

            isReady = true;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an id that was not loaded.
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
        /// configId. A later duplicate id overwrites an earlier one, and a failed load stores null.
        /// </summary>
        private void LoadConfig(ModuleConfigId[] configId, string[] path)
        {
            for(int i = 0; i < configId.Length; i++)
            {
                ModuleConfiguration config = Resources.Load<ModuleConfiguration>(path[i]);
                configDict[configId[i]] = config;
            }
            isReady = true;
        }

        /// <summary>
        /// Waits each frame until the asset is non-null, so a path that never resolves waits
        /// forever.
        /// </summary>
        private IEnumerator LoadConfigAsync(ModuleConfigId[] configId, string[] path)
        {
            for(int i = 0; i < configId.Length; i++)
            {
                ResourceRequest rq = Resources.LoadAsync<ModuleConfiguration>(path[i]);
                while(!rq.isDone || rq.asset == null)
                {
                    Debug.Log(configId.ToString());
                    yield return null;
                }
                configDict[configId[i]] = (ModuleConfiguration) rq.asset;
            }
            isReady = true;
        }
    }
}
