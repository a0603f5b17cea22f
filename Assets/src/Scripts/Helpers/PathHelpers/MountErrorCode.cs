/*
 * NotMounted is 0, so it is the default of a new MountResult.
 */
namespace Assets.Scripts.Helpers.PathHelpers
{
    public enum MountErrorCode
    {
        NotMounted,
        Mounted
    }
}
