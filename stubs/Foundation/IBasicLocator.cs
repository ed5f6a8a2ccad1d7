// Stand-in for the maker's basic locator library (RENBEVIA.Foundation.Locator.Basic), which can't be had here.
using System;

namespace RENBEVIA.Foundation.Locator.Basic
{
    public interface IBasicLocator
    {
        T Resolve<T>();

        /// <summary>
        /// The action runs once registration has ended and the services can be resolved.
        /// </summary>
        void RegisterOnLocatorIsInitialized(Action<IBasicLocator> action);

        void DeregisterFromLocatorIsInitialized(Action<IBasicLocator> action);
    }
}
