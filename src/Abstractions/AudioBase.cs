using RENBEVIA.Foundation.Audio.Abstractions.Contracts;
using RENBEVIA.Foundation.Locator.Basic;

namespace RENBEVIA.Foundation.Audio
{
    /// <summary>
    /// Registrations shared by the platform libraries.
    /// </summary>
    public static class AudioBase
    {
        /// <summary>
        /// Registers one <see cref="ToneGenerationParameters"/> for every service that needs it.
        /// </summary>
        /// <param name="serviceCollection">Service collection to register</param>
        /// <param name="locator">Locator to register</param>
        public static void Init(IBasicServiceCollection serviceCollection, IBasicLocator locator)
        {
            serviceCollection.RegisterSingleton<ToneGenerationParameters, ToneGenerationParameters>();
        }
    }
}
