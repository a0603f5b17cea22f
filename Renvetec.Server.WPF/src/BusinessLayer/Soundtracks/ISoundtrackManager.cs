/*
 * Declares an interface with no members; LocalSoundtrackManager implements it.
 */
namespace Renvetec.BusinessLayer.Soundtracks
{
    public interface ISoundtrackManager
    {
    }
}
