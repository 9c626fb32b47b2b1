/*
 * Process-wide singleton that maps service interface types to service instances.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Services
{
    public class ServiceLocator : IServiceLocator
    {
        /// <summary>
        /// Created eagerly by the static initializer; the private constructor keeps it the only
        /// instance.
        /// </summary>
        private static readonly IServiceLocator InternalInstance = new ServiceLocator();
        private readonly IDictionary<object, IService> _services;

        private ServiceLocator()
        {
            _services = new Dictionary<object, IService>();
        }

        public static IServiceLocator Instance
        {
            get { return InternalInstance; }
        }

        public void Register<T>(IService service) where T : class, IService
        {
            // Dictionary.Add throws ArgumentException if T is already registered, so replacing a
            // service needs Clear first.
            _services.Add(typeof(T), service);
        }

        public T Resolve<T>() where T : class, IService
        {
            IService value;
            if (!_services.TryGetValue(typeof(T), out value))
            {
                // An unregistered type yields null, not an exception.
                return null;
            }

            // The as-cast also yields null when the stored service doesn't implement T.
            return value as T;
        }

        public void Clear()
        {
            _services.Clear();
        }
    }
}
