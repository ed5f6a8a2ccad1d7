using RENBEVIA.Foundation.Audio.Abstractions.Models;

namespace RENBEVIA.Foundation.Audio.Abstractions.Contracts
{
    /// <summary>
    /// Tells whether a tone can be played and chooses the output stream.
    /// </summary>
    public interface ISoundPlayManager
    {
        /// <summary>
        /// Sets the checks that <see cref="GetPlayStatus"/> makes.
        /// </summary>
        /// <param name="tonePlayCheck">Checks to switch on</param>
        void SetTonePlayCheck(TonePlayCheck tonePlayCheck);

        /// <summary>
        /// Gets the checks that <see cref="GetPlayStatus"/> makes.
        /// </summary>
        /// <returns>Returns the checks that are on.</returns>
        TonePlayCheck GetTonePlayCheck();

        /// <summary>
        /// Gets if the device can play a tone now.
        /// </summary>
        /// <returns>Returns the first condition that prevents it, or Optimal.</returns>
        SoundPlayStatus GetPlayStatus();

        /// <summary>
        /// Sets the output stream for volume calls and the next tone.
        /// </summary>
        /// <param name="outputStream">Loudspeaker or earpiece</param>
        void SetDeviceStream(OutputStream outputStream);

        /// <summary>
        /// Gets the output stream.
        /// </summary>
        /// <returns>Returns loudspeaker or earpiece.</returns>
        OutputStream GetDeviceStream();

        /// <summary>
        /// Sets the volume above which the volume is too high.
        /// </summary>
        /// <param name="percentage">Percentage of the maximum volume, 0 to 100</param>
        void SetVolumeTooHighThreshold(int percentage);

        /// <summary>
        /// Gets the volume above which the volume is too high.
        /// </summary>
        /// <returns>Returns a percentage of the maximum volume.</returns>
        int GetVolumeTooHighThreshold();

        /// <summary>
        /// Sets the volume below which the volume is too low.
        /// </summary>
        /// <param name="percentage">Percentage of the maximum volume, 0 to 100</param>
        void SetVolumeTooLowThreshold(int percentage);

        /// <summary>
        /// Gets the volume below which the volume is too low.
        /// </summary>
        /// <returns>Returns a percentage of the maximum volume.</returns>
        int GetVolumeTooLowThreshold();
    }
}
