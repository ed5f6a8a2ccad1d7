namespace RENBEVIA.Foundation.Audio.Droid.Contracts
{
    /// <summary>
    /// Device volume management for Droid
    /// </summary>
    public interface IDeviceVolumeManager
    {
        /// <summary>
        /// Gets device current volume level.
        /// </summary>
        /// <returns>Returns volume level.</returns>
        int GetDeviceCurrentVolume();

        /// <summary>
        /// Gets device maximum volume level;
        /// </summary>
        /// <returns>Returns generic volume level.</returns>
        int GetDeviceMaxVolume();
        
        /// <summary>
        /// Sets the volume level
        /// </summary>
        /// <param name="volumeLevel">Volume level</param>
        void SetVolume(int volumeLevel);
    }
}
