/*
 * NotifierHelper shows Information in white and Error in red.
 */
namespace Assets.Scripts.Components
{
    public enum NotificationType
    {
        Information,
        Error
    }
}
