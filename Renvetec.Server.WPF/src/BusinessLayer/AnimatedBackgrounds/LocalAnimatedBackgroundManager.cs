/*
 * A class with no members that implements IAnimatedBackgroundManager.
 */
namespace Renvetec.BusinessLayer.AnimatedBackgrounds
{
    public class LocalAnimatedBackgroundManager : IAnimatedBackgroundManager
    {
    }
}
