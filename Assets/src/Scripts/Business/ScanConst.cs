/*
 * Video file extensions, lowercase with a leading dot, as Path.GetExtension returns them.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Business
{
    public static class ScanConst
    {
        public static readonly List<string> VideoExtension = new List<string> { ".avi", ".iso", ".m2ts", ".mkv", ".mov", ".mp4", ".mpg", ".ts", ".wmv" };
    }
}
