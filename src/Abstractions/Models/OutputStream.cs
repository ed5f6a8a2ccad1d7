/*
 * Output stream chosen for volume calls and the next tone.
 */
namespace RENBEVIA.Foundation.Audio.Abstractions.Models
{
    public enum OutputStream
    {
        Loudspeaker,
        Earpiece
    }
}
