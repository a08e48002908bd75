using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Pictures of the resource classes whose artwork is not part of the sources: each one is a blank
    /// (transparent) picture of the given size, created once on first use and then shared.
    /// </summary>
    internal static class PlaceholderArt
    {
        private static readonly Dictionary<string, Bitmap> images = new Dictionary<string, Bitmap>();
        private static readonly Dictionary<string, Icon> icons = new Dictionary<string, Icon>();

        public static Bitmap GetImage(string name, int size)
        {
            return GetImage(name, size, size);
        }

        public static Bitmap GetImage(string name, int width, int height)
        {
            lock (images)
            {
                Bitmap image;
                if (!images.TryGetValue(name, out image))
                {
                    image = new Bitmap(Math.Max(1, width), Math.Max(1, height), PixelFormat.Format32bppArgb);
                    images.Add(name, image);
                }
                return image;
            }
        }

        public static Icon GetIcon(string name, int size)
        {
            lock (icons)
            {
                Icon icon;
                if (!icons.TryGetValue(name, out icon))
                {
                    icon = new Icon(new MemoryStream(CreateBlankIconFile(size)));
                    icons.Add(name, icon);
                }
                return icon;
            }
        }

        /// <summary>
        /// Bytes of a .cur file holding one transparent cursor, its hot spot at the centre.
        /// </summary>
        public static byte[] GetCursorFile(int size)
        {
            byte[] bytes = CreateBlankIconFile(size);
            // a cursor directory is an icon directory of type 2 whose planes/bit count hold the hot spot
            bytes[2] = 2;
            BitConverter.GetBytes((short)(size / 2)).CopyTo(bytes, 10);
            BitConverter.GetBytes((short)(size / 2)).CopyTo(bytes, 12);
            return bytes;
        }

        /// <summary>
        /// Bytes of a .ico file holding one transparent 32 bit image.
        /// </summary>
        private static byte[] CreateBlankIconFile(int size)
        {
            int pixelBytes = size * size * 4;
            int maskBytes = ((size + 31) / 32) * 4 * size;
            int imageBytes = 40 + pixelBytes + maskBytes;

            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                // ICONDIR, then one ICONDIRENTRY
                writer.Write((short)0);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write((byte)size);
                writer.Write((byte)size);
                writer.Write((byte)0);
                writer.Write((byte)0);
                writer.Write((short)1);
                writer.Write((short)32);
                writer.Write(imageBytes);
                writer.Write(6 + 16);
                // BITMAPINFOHEADER (height counts the image and its mask)
                writer.Write(40);
                writer.Write(size);
                writer.Write(size * 2);
                writer.Write((short)1);
                writer.Write((short)32);
                writer.Write(0);
                writer.Write(pixelBytes + maskBytes);
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                writer.Write(0);
                // transparent pixels, then an AND mask with every pixel masked out
                writer.Write(new byte[pixelBytes]);
                byte[] mask = new byte[maskBytes];
                for (int i = 0; i < mask.Length; i++)
                {
                    mask[i] = 0xFF;
                }
                writer.Write(mask);
                writer.Flush();
                return stream.ToArray();
            }
        }
    }

    /// <summary>
    /// A picture resource fetched on demand (GetImage), blank like the others.
    /// </summary>
    public sealed class PictureResource
    {
        private readonly string name;
        private readonly int size;

        public PictureResource(string name, int size)
        {
            this.name = name;
            this.size = size;
        }

        public Bitmap GetImage()
        {
            return PlaceholderArt.GetImage(name, size);
        }
    }

    /// <summary>
    /// An icon resource fetched on demand (GetImage).
    /// </summary>
    public sealed class IconResource
    {
        private readonly string name;
        private readonly int size;

        public IconResource(string name, int size)
        {
            this.name = name;
            this.size = size;
        }

        public Icon GetImage()
        {
            return PlaceholderArt.GetIcon(name, size);
        }
    }

    /// <summary>
    /// A colour of a theme table, turned into a System.Drawing colour by ToColor.
    /// </summary>
    public sealed class ColorResource
    {
        private readonly Color color;

        public ColorResource(Color color)
        {
            this.color = color;
        }

        public Color Color
        {
            get { return color; }
        }

        public Color ToColor()
        {
            return color;
        }
    }
}
