using System;
using RENBEVIA.Foundation.Audio.Abstractions.Contracts;
using RENBEVIA.Foundation.Audio.Abstractions.Models;
using RENBEVIA.Foundation.Audio.Droid.Contracts;
using RENBEVIA.Foundation.Audio.Droid.Internal;
using RENBEVIA.Foundation.Audio.Droid.Internal.Contracts;
using RENBEVIA.Foundation.General.Droid;
using RENBEVIA.Foundation.Locator.Basic;

namespace RENBEVIA.Foundation.Audio.Droid
{
    /// <summary>
    /// Collection of initialisation-methods for <see cref="Audio"/>.
    /// </summary>
    public static class Audio
    {
        /// <summary>
        /// Initializes the <see cref="Audio"/> library.
        /// </summary>
        /// <param name="serviceCollection">Service collection to register</param>
        /// <param name="locator">Locator to register</param>
        /// <param name="activity">It isn't needed</param>
        /// <param name="outputStream">Data output stream: <see cref="OutputStream.Loudspeaker"/> 
        /// or <see cref="OutputStream.Earpiece"/>. Loudspeaker is default behavior.</param>
        [Obsolete("Use overload without activity parameter")]
        public static void Init(IBasicServiceCollection serviceCollection, IBasicLocator locator, Android.App.Activity activity, OutputStream outputStream = OutputStream.Loudspeaker)
        {
            Init(serviceCollection, locator, outputStream);
        }

        /// <summary>
        /// Initializes the <see cref="Audio"/> library.
        /// </summary>
        /// <param name="serviceCollection">Service collection to register</param>
        /// <param name="locator">Locator to register</param>
        /// <param name="outputStream">Data output stream: <see cref="OutputStream.Loudspeaker"/> 
        /// or <see cref="OutputStream.Earpiece"/>. Loudspeaker is default behavior.</param>
        public static void Init(IBasicServiceCollection serviceCollection, IBasicLocator locator, OutputStream outputStream = OutputStream.Loudspeaker)
        {
            // Shared General and AudioBase registrations are set up first, so the services
            // registered below can depend on them.
            General.Droid.General.Init(serviceCollection, locator);
            AudioBase.Init(serviceCollection, locator);

            // One CommandPlayer instance serves both IAcousticAdapter and its concrete type, so
            // every caller shares the same playback semaphore.
            serviceCollection.RegisterManySingleton<CommandPlayer>(typeof(IAcousticAdapter), typeof(CommandPlayer));

            serviceCollection.RegisterSingleton<ISoundPlayManager, SoundPlayManager>();
            // Overrides the plain registration above so ISoundPlayManager and IDeviceVolumeManager
            // resolve to one shared instance and see the same Stream and thresholds.
            serviceCollection.RegisterManySingleton<SoundPlayManager>(typeof(ISoundPlayManager), typeof(IDeviceVolumeManager));
            serviceCollection.RegisterSingleton<IAudioTrackGenerator, AudioTrackGenerator>();
            serviceCollection.RegisterSingleton<ITonePlayingParameters, TonePlayingParameters>();
            serviceCollection.RegisterSingleton<IRoutingService, RoutingService>();

            // Declared as null first so the lambda can refer to itself when it deregisters.
            Action<IBasicLocator> onLocatorIsInitialized = null;
            onLocatorIsInitialized = basicLocator =>
            {
                // Deregisters before doing work, so the output stream is applied only once even if
                // the locator raises initialisation again.
                basicLocator.DeregisterFromLocatorIsInitialized(onLocatorIsInitialized);
                // Deferred until the locator is initialised because ISoundPlayManager cannot be
                // resolved while registration is still going on.
                SetConfiguredOutputStream(basicLocator, outputStream);
            };

            locator.RegisterOnLocatorIsInitialized(onLocatorIsInitialized);
        }

        private static void SetConfiguredOutputStream(IBasicLocator locator, OutputStream outputStream)
        {
            locator.Resolve<ISoundPlayManager>().SetDeviceStream(outputStream);
        }
    }
}
