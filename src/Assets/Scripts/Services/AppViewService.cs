namespace Assets.Scripts.Services
{
    /// <summary>
    /// The view service of both apps.
    /// </summary>
    public class AppViewService : ViewService
    {
    }
}
