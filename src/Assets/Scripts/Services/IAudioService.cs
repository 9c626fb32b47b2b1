/*
 * Service that returns its audio controller as the requested type T1.
 */
namespace Assets.Scripts.Services
{
    public interface IAudioService : IService
    {
        T1 Get<T1>() where T1 : class;
    }
}
