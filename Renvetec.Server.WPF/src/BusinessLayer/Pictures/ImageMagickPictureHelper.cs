/*
 * Probes Magick.NET once by creating and disposing a 1x1 white image. Any exception during the
 * probe makes IsLoaded false instead of escaping.
 */
using System;
using ImageMagick;

namespace Renvetec.BusinessLayer.Pictures
{
    public class ImageMagickPictureHelper : IPictureHelper
    {
        /// <summary>
        /// True when Magick.NET's native library loads.
        /// </summary>
        public static bool IsLoaded { get; } = Load();

        private static bool Load()
        {
            try
            {
                new MagickImage(MagickColors.White, 1, 1).Dispose();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
