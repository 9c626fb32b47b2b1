namespace Assets.Scripts.Services
{
    /// <summary>
    /// Marker of every service kept in the ServiceLocator.
    /// </summary>
    public interface IService
    {
    }
}
