/*
 * A class with no members that implements ISoundtrackManager.
 */
namespace Renvetec.BusinessLayer.Soundtracks
{
    public class LocalSoundtrackManager : ISoundtrackManager
    {
    }
}
