/*
 * Encodes the embedded placeholder image resource as PNG bytes, re-encoding it into a fresh memory
 * stream on every call.
 */
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Dalrozo.Data.Services.Commun
{
    public static class ImageHelper
    {
        public static byte[] GetBytesFromImageNonDispo()
        {
            byte[] retour;
            using (MemoryStream ms = new MemoryStream())
            {
                Dalrozo.Data.Services.Images.ResourceImage.image_non_disponible.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                // ToArray returns a copy of the buffer, so the bytes stay usable after the stream
                // is disposed.
                retour = ms.ToArray();
            }
            return retour;
        }
    }
}
