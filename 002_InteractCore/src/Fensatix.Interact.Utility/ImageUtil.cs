using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Fensatix.Interact.Utility
{
    /// <summary>
    /// Image helpers for contact pictures: scale to a bounding box and re-encode as JPEG.
    /// </summary>
    public static class ImageUtil
    {
        /// <summary>
        /// Load the image file, scale it to fit within width x height (keeping its aspect ratio) and return it as JPEG bytes.
        /// </summary>
        public static byte[] GetResizedImageBytesFromFile(string fileName, int height, int width)
        {
            using (var image = Image.FromFile(fileName))
            {
                return GetResizedImageBytes(image, height, width);
            }
        }

        /// <summary>
        /// Scale the image bytes to fit within width x height (keeping their aspect ratio) and return them as JPEG bytes.
        /// </summary>
        public static byte[] GetResizedImageBytes(byte[] bytes, int height, int width)
        {
            using (var input = new MemoryStream(bytes))
            using (var image = Image.FromStream(input))
            {
                return GetResizedImageBytes(image, height, width);
            }
        }

        private static byte[] GetResizedImageBytes(Image image, int height, int width)
        {
            double scale = System.Math.Min(1.0, System.Math.Min((double)width / image.Width, (double)height / image.Height));
            int w = System.Math.Max(1, (int)(image.Width * scale));
            int h = System.Math.Max(1, (int)(image.Height * scale));
            using (var resized = new Bitmap(w, h))
            {
                using (var g = Graphics.FromImage(resized))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(image, 0, 0, w, h);
                }
                return ToJpegBytes(resized, 90);
            }
        }

        /// <summary>
        /// Re-encode the image bytes as JPEG with the given quality (0-100).
        /// </summary>
        public static byte[] GetRecompressedImageBytes(byte[] bytes, int compressionLevel)
        {
            using (var input = new MemoryStream(bytes))
            using (var image = Image.FromStream(input))
            {
                return ToJpegBytes(image, compressionLevel);
            }
        }

        private static byte[] ToJpegBytes(Image image, int quality)
        {
            var codec = ImageCodecInfo.GetImageEncoders().FirstOrDefault(c => c.FormatID == ImageFormat.Jpeg.Guid);
            using (var output = new MemoryStream())
            {
                if (codec == null)
                {
                    image.Save(output, ImageFormat.Jpeg);
                }
                else
                {
                    var parameters = new EncoderParameters(1);
                    parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)System.Math.Max(0, System.Math.Min(100, quality)));
                    image.Save(output, codec, parameters);
                }
                return output.ToArray();
            }
        }
    }
}
