namespace Assets.Scripts.EventMessages
{
    /// <summary>
    /// This message is sent when the scene should be switched to the main menu scene.
    /// </summary>
    public class GoBackMessage
    {
        /// <summary>
        /// Message with no payload.
        /// </summary>
        public GoBackMessage()
        {
            
        }
    }
}
