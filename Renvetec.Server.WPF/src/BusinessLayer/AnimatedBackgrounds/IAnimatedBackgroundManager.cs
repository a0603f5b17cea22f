/*
 * Declares an interface with no members; LocalAnimatedBackgroundManager implements it.
 */
namespace Renvetec.BusinessLayer.AnimatedBackgrounds
{
    public interface IAnimatedBackgroundManager
    {
    }
}
