using System;

namespace RENBEVIA.Foundation.Audio.Abstractions.Models
{
    /// <summary>
    /// Checks made before a tone is played. Optimal switches every check on.
    /// </summary>
    [Flags]
    public enum TonePlayCheck
    {
        CallInProgress = 1,
        DoNotDisturb = 2,
        HeadsetConnected = 4,
        CheckLowThreshold = 8,
        CheckHighThreshold = 16,
        Optimal = CallInProgress | DoNotDisturb | HeadsetConnected | CheckLowThreshold | CheckHighThreshold
    }
}
