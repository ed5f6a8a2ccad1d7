/*
 * Plays one byte array of tone data through a fresh AudioTrack and reports whether playback
 * reached its end. A one-permit semaphore lets only one tone play at a time. Each call builds a
 * track, sets a notification marker at the end of the data, starts playback, writes the bytes and
 * waits on a TaskCompletionSource. The marker handler completes it with true, and a timer derived
 * from the tone length completes it with false. After a track exists, the finally block releases
 * it and frees the semaphore on every path.
 */
using Android.Media;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RENBEVIA.Foundation.Audio.Abstractions.Contracts;
using RENBEVIA.Foundation.Audio.Droid.Internal.Contracts;
using RENBEVIA.Foundation.Logger;
using Application = Android.App.Application;

namespace RENBEVIA.Foundation.Audio.Droid.Internal
{
    /// <summary>
    /// CommandPlayer is used for Android nonUI thread to process
    /// acoustic commands.
    /// Command Players are thread safe objects.
    /// </summary>
    internal class CommandPlayer : IAcousticAdapter
    {
        #region Members

        private readonly SemaphoreSlim _acousticSemaphore;
        private readonly AudioManager _audioManager;
        private readonly IAudioTrackGenerator _audioTrackGenerator;
        private readonly ToneGenerationParameters _toneGenerationParameters;
        /// <summary>
        /// Replaced for each tone while the semaphore is held. The marker handler and the timeout
        /// callback both complete whichever source is current.
        /// </summary>
        private TaskCompletionSource<bool> _tonePlayedTaskCompletionSource;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="toneGenerationParameters">Tone generation parameters</param>
        /// <param name="audioTrackGenerator">AudioTrackGenerator</param>
        public CommandPlayer(ToneGenerationParameters toneGenerationParameters, IAudioTrackGenerator audioTrackGenerator)
        {
            _toneGenerationParameters = toneGenerationParameters;
            _audioTrackGenerator = audioTrackGenerator;
            _acousticSemaphore = new SemaphoreSlim(1, 1);
            _audioManager = (AudioManager) Application.Context.GetSystemService(Android.Content.Context.AudioService);
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Play tone asynchronous
        /// </summary>
        /// <param name="tone">Byte Array of data which should be played</param>
        /// <param name="cancellationToken">cancellation token object</param>
        /// <returns></returns>
        public async Task<bool> PlayToneAsync(byte[] tone,
            CancellationToken cancellationToken)
        {
            var cancellationTokenRegistration = new CancellationTokenRegistration();

            // The caller's token only bounds this wait. Once the permit is taken, only the marker,
            // the timeout or an exception ends the call.
            await _acousticSemaphore.WaitAsync(cancellationToken);

            AudioTrack audioTrack;
            try
            {
                audioTrack = _audioTrackGenerator.GenerateAudioTrack(tone);
            }
            catch
            {
                // Without a track there is nothing to release, so only the permit is returned
                // before rethrowing.
                _acousticSemaphore.Release();
                throw;
            }

            try
            {
                SetSpeakerAsPreferredDevice(audioTrack);
                // The marker position counts frames while tone.Length counts bytes. Halving
                // assumes two-byte frames: for example, 8820 bytes puts the marker at frame 4410.
                audioTrack.SetNotificationMarkerPosition(tone.Length / 2);
                audioTrack.MarkerReached += OnMarkerReached;
                _tonePlayedTaskCompletionSource = new TaskCompletionSource<bool>();

                // A track that is not initialised is never started. The timeout still ends the
                // wait, and an exception from WriteAsync becomes false in the catch.
                if (audioTrack.State == AudioTrackState.Initialized)
                {
                    audioTrack.Play();
                }

                cancellationTokenRegistration = GetCancellationRegistration(tone);

                await audioTrack.WriteAsync(tone, 0, tone.Length);

                // Completes with true from the marker or with false from the timeout.
                return await _tonePlayedTaskCompletionSource.Task;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return false;
            }
            finally
            {
                // Detach the handler, release and dispose the native track, free the permit, then
                // dispose the timeout registration.
                audioTrack.MarkerReached -= OnMarkerReached;
                audioTrack.Release();
                audioTrack.Dispose();
                _acousticSemaphore.Release();
                await cancellationTokenRegistration.DisposeAsync();
            }
        }

        #endregion

        #region Private Members

        private int CalculatePlayingTime(byte[] tone)
        {
            // Bytes divided by sample rate and by two bytes per sample give seconds, plus a 100 ms
            // margin. For example, 88200 bytes at 44100 Hz gives 1 s, so the timeout is 1100 ms.
            var durationInSeconds = (float)tone.Length / _toneGenerationParameters.SampleRate / 2;
            var durationInMilliseconds = (int)(durationInSeconds * 1000);

            return durationInMilliseconds + 100;
        }

        private CancellationTokenRegistration GetCancellationRegistration(byte[] tone)
        {
            var timeout = CalculatePlayingTime(tone);
            var cancellationTokenSource = new CancellationTokenSource(timeout);

            return cancellationTokenSource.Token.Register(() => 
            {
                // If the marker already completed the source, the timeout neither logs nor changes
                // the result.
                if (_tonePlayedTaskCompletionSource.Task.IsCompleted)
                {
                    return;
                }
                
                Log.Error($"ARC Command execution exceeded timeout of {timeout} ms!");
                _tonePlayedTaskCompletionSource.TrySetResult(false); 
            });
        }

        private void OnMarkerReached(object sender, AudioTrack.MarkerReachedEventArgs e)
        {
            try
            {
                // TrySetResult does nothing on a source the timeout already completed, so the
                // first outcome wins.
                _tonePlayedTaskCompletionSource?.TrySetResult(true);
            }
            catch (Exception exception)
            {
                Log.Exception(exception);
            }
        }

        private void SetSpeakerAsPreferredDevice(AudioTrack audioTrack)
        {
            // GetDevices and SetPreferredDevice need API 23, so older devices leave device routing
            // to the system.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.M)
            {
                return;
            }

            // A null result leaves device routing to the system.
            var outputDevices = _audioManager.GetDevices(GetDevicesTargets.Outputs);

            if (outputDevices == null)
            {
                return;
            }

            // With no built-in speaker listed, speaker is null, and passing null clears any
            // preferred device.
            var speaker = outputDevices.FirstOrDefault(d => d.Type == AudioDeviceType.BuiltinSpeaker);
            audioTrack.SetPreferredDevice(speaker);
        }

        #endregion
    }
}
