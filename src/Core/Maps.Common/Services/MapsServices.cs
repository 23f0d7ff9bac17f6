using System;
using System.Collections.Generic;

namespace Maps.Common.Services
{
    /// <summary>
    /// Holds the services that the application registers, one for each service type.
    /// </summary>
    public static class MapsServices
    {
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        /// <summary>
        /// Registers the service under the type <typeparamref name="T"/>, replacing any earlier one.
        /// </summary>
        public static void RegisterService<T>(T service)
        {
            services[typeof(T)] = service;
        }

        /// <summary>
        /// Gets the service registered under the type <typeparamref name="T"/>, or the default when there is none.
        /// </summary>
        public static T GetService<T>()
        {
            return services.TryGetValue(typeof(T), out var service) ? (T)service : default(T);
        }
    }
}
