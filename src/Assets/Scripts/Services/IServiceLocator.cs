/*
 * Registry that stores services under a type key, resolves them by that type, and can be emptied.
 */
namespace Assets.Scripts.Services
{
    public interface IServiceLocator
    {
        void Register<T>(IService service) where T : class, IService;
        
        T Resolve<T>() where T : class, IService;

        void Clear();
    }
}
