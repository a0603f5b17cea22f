/*
 * Mounts a Folder as a coroutine and hands the MountResult to its callback.
 */
using System;
using System.Collections;

namespace Assets.Scripts.Helpers.PathHelpers
{
    public abstract class AbstractPathHelper
    {
        public abstract IEnumerator Mount(Folder folder, Action<MountResult> onResult);
    }
}
