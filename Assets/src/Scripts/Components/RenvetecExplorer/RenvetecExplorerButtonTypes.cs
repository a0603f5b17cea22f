/*
 * This declares no members, so its only value is the default 0.
 */
namespace Assets.Scripts.Components.RenvetecExplorer
{
    public enum RenvetecExplorerButtonTypes
    {
    }
}
