/*
 * Update channel; its name is sent as the channel query value.
 */
namespace Renvetec.Api.Common
{
    public enum VersionChannel
    {
        Stable
    }
}
