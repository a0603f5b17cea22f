/*
 * Each call returns a new PcPathHelper.
 */
namespace Assets.Scripts.Helpers.PathHelpers
{
    public static class PathHelperFactory
    {
        public static AbstractPathHelper Create()
        {
            return new PcPathHelper();
        }
    }
}
