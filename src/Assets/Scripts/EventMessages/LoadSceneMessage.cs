namespace Assets.Scripts.EventMessages
{
    /// <summary>
    /// This message is a wrapper for specifying which scene should be loaded.
    /// </summary>
    public class LoadSceneMessage
    {
        /// <summary>
        /// SceneName can be set after construction.
        /// </summary>
        public LoadSceneMessage(string sceneName)
        {
            SceneName = sceneName;
        }

        public string SceneName { get; set; }
    }
}
