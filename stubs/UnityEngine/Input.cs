// Stand-in for Unity's Input: the host says which keys are held in HeldKeys.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        public static readonly HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return HeldKeys.Contains(key);
        }
    }
}
