// The host app's part: create the locator, initialise the library, end registration and use each service.
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Media;
using RENBEVIA.Foundation.Audio.Abstractions.Contracts;
using RENBEVIA.Foundation.Audio.Abstractions.Models;
using RENBEVIA.Foundation.Audio.Droid;
using RENBEVIA.Foundation.Audio.Droid.Contracts;
using RENBEVIA.Foundation.Locator.Basic;

namespace RENBEVIA.Foundation.Audio.Droid.Example
{
    public static class Program
    {
        public static async Task Main()
        {
            // One BasicLocator serves as both service collection and locator: Init registers into
            // it, and Resolve throws until EndRegistration has built the container, so this order
            // is required.
            var locator = new BasicLocator();
            Audio.Init(locator, locator, OutputStream.Loudspeaker);
            locator.EndRegistration();

            var acousticAdapter = locator.Resolve<IAcousticAdapter>();
            var soundPlayManager = locator.Resolve<ISoundPlayManager>();
            var deviceVolumeManager = locator.Resolve<IDeviceVolumeManager>();
            var routingService = locator.Resolve<IRoutingService>();

            // A 440 Hz sine of 0.2 s as 16-bit mono PCM.
            var sampleRate = locator.Resolve<ToneGenerationParameters>().SampleRate;
            // Integer division gives whole samples: at the default 8000 Hz, 8000 / 5 = 1600
            // samples of 2 bytes each, so 3200 bytes.
            var tone = new byte[sampleRate / 5 * 2];
            for (var i = 0; i < tone.Length / 2; i++)
            {
                // Half of short.MaxValue keeps each sample within about ±16383; the phase of
                // sample i is 2π·440·i/sampleRate.
                var sample = (short)(Math.Sin(2 * Math.PI * 440 * i / sampleRate) * short.MaxValue * 0.5);
                // Each sample takes the two bytes at offset i * 2, in the machine's byte order.
                BitConverter.TryWriteBytes(new Span<byte>(tone, i * 2, 2), sample);
            }

            var played = await acousticAdapter.PlayToneAsync(tone, CancellationToken.None);
            // The AudioManager lists every track built on the device; Last() takes the one the
            // tone just built and throws if none was built.
            var track = ((AudioManager)Application.Context.GetSystemService(Context.AudioService)).Tracks.Last();
            Console.WriteLine($"Tone played: {played}; the device played {track.PlayedBytes.Count} bytes on " +
                              $"{track.StreamType} at {track.SampleRate} Hz, preferred device {track.PreferredDevice?.Type}");

            Console.WriteLine($"Play status: {soundPlayManager.GetPlayStatus()} (checks: {soundPlayManager.GetTonePlayCheck()})");
            Console.WriteLine($"Thresholds: low {soundPlayManager.GetVolumeTooLowThreshold()} %, high {soundPlayManager.GetVolumeTooHighThreshold()} %");
            Console.WriteLine($"Output stream: {soundPlayManager.GetDeviceStream()}");
            Console.WriteLine($"Volume: {deviceVolumeManager.GetDeviceCurrentVolume()} of {deviceVolumeManager.GetDeviceMaxVolume()}");
            // With Loudspeaker chosen at Init the volume goes to the music stream, whose maximum
            // on this device is 15.
            deviceVolumeManager.SetVolume(12);
            Console.WriteLine($"Volume after SetVolume(12): {deviceVolumeManager.GetDeviceCurrentVolume()}");
            // Earpiece puts the device in communication mode with the speakerphone off; Speaker
            // returns it to normal mode.
            Console.WriteLine($"Routed to earpiece: {routingService.SetRouting(Routing.Earpiece)}");
            Console.WriteLine($"Routed to speaker: {routingService.SetRouting(Routing.Speaker)}");
        }
    }
}
