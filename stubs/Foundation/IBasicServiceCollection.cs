// Stand-in for the maker's basic locator library (RENBEVIA.Foundation.Locator.Basic), which can't be had here.
using System;

namespace RENBEVIA.Foundation.Locator.Basic
{
    public interface IBasicServiceCollection
    {
        /// <summary>
        /// Registers one instance of <typeparamref name="TImplementation"/> for <typeparamref name="TService"/>;
        /// a later registration of the same service wins.
        /// </summary>
        void RegisterSingleton<TService, TImplementation>()
            where TService : class
            where TImplementation : class, TService;

        /// <summary>
        /// Registers one instance of <typeparamref name="TImplementation"/> shared by every listed service type.
        /// </summary>
        void RegisterManySingleton<TImplementation>(params Type[] serviceTypes)
            where TImplementation : class;
    }
}
