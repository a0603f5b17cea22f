using System.Drawing;

namespace Renvetec.Server.WPF.Properties
{
    /// <summary>
    /// The tray icons, embedded from the .ico files beside this file.
    /// </summary>
    internal static class Resources
    {
        internal static Icon vignDef => Load("vignDef.ico");

        internal static Icon vignYep => Load("vignYep.ico");

        internal static Icon vignNop => Load("vignNop.ico");

        private static Icon Load(string name)
        {
            return new Icon(typeof(Resources).Assembly.GetManifestResourceStream(name));
        }
    }
}
