/*
 * Carries a mount's outcome and owns its connection.
 */
using System;

namespace Assets.Scripts.Helpers.PathHelpers
{
    /// <summary>
    /// A mounted folder's local path; disposing it unmounts the folder.
    /// </summary>
    public class MountResult : IDisposable
    {
        public MountErrorCode MountErrorCode { get; set; }

        public string MountedPath { get; set; }

        public IDisposable Connection { get; set; }

        /// <summary>
        /// This takes the other result's connection too, so both results then share one connection
        /// and disposing either one closes it.
        /// </summary>
        public void CopyFrom(MountResult result)
        {
            MountErrorCode = result.MountErrorCode;
            MountedPath = result.MountedPath;
            Connection = result.Connection;
        }

        public void Dispose()
        {
            // A result that never mounted has no connection, so disposing it does nothing.
            Connection?.Dispose();
        }
    }
}
