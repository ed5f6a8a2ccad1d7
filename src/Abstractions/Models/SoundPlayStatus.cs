/*
 * Play-check result: Optimal, or the first condition that prevents a tone.
 */
namespace RENBEVIA.Foundation.Audio.Abstractions.Models
{
    public enum SoundPlayStatus
    {
        Optimal,
        CallInProgress,
        DoNotDisturb,
        HeadsetConnected,
        DeviceVolumeLow,
        DeviceVolumeHigh
    }
}
