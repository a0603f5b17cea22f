// Stand-in for Unity's Application: Quit raises quitting, which ends the host's frame loop;
// streaming assets are the files beside the program.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static event Action quitting;

        public static string streamingAssetsPath => AppContext.BaseDirectory;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }
}
