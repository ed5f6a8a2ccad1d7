// Stand-in for the maker's basic locator library (RENBEVIA.Foundation.Locator.Basic), which can't be had here.
// The container work is handed on to Microsoft.Extensions.DependencyInjection.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;

namespace RENBEVIA.Foundation.Locator.Basic
{
    /// <summary>
    /// The host app creates it, lets the libraries register and then calls <see cref="EndRegistration"/>.
    /// </summary>
    public class BasicLocator : IBasicServiceCollection, IBasicLocator
    {
        private readonly ServiceCollection _services = new ServiceCollection();
        private readonly List<Action<IBasicLocator>> _onLocatorIsInitialized = new List<Action<IBasicLocator>>();
        private ServiceProvider _serviceProvider;

        public void RegisterSingleton<TService, TImplementation>()
            where TService : class
            where TImplementation : class, TService
        {
            _services.AddSingleton<TService, TImplementation>();
        }

        public void RegisterManySingleton<TImplementation>(params Type[] serviceTypes)
            where TImplementation : class
        {
            _services.AddSingleton<TImplementation>();
            foreach (var serviceType in serviceTypes.Where(type => type != typeof(TImplementation)))
            {
                _services.AddSingleton(serviceType, provider => provider.GetRequiredService<TImplementation>());
            }
        }

        public T Resolve<T>()
        {
            if (_serviceProvider == null)
            {
                throw new InvalidOperationException("Services can be resolved once registration has ended.");
            }

            return _serviceProvider.GetRequiredService<T>();
        }

        public void RegisterOnLocatorIsInitialized(Action<IBasicLocator> action)
        {
            _onLocatorIsInitialized.Add(action);
        }

        public void DeregisterFromLocatorIsInitialized(Action<IBasicLocator> action)
        {
            _onLocatorIsInitialized.Remove(action);
        }

        /// <summary>
        /// Ends registration, builds the container and raises the initialisation.
        /// </summary>
        public void EndRegistration()
        {
            _serviceProvider = _services.BuildServiceProvider();
            // A copy, because an action may deregister itself while it runs.
            foreach (var action in _onLocatorIsInitialized.ToList())
            {
                action(this);
            }
        }
    }
}
