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
                    icon = new Icon(new MemoryStream(UIResource.CreateBlankIconFile(size)));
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
            byte[] bytes = UIResource.CreateBlankIconFile(size);
            // a cursor directory is an icon directory of type 2 whose planes/bit count hold the hot spot
            bytes[2] = 2;
            BitConverter.GetBytes((short)(size / 2)).CopyTo(bytes, 10);
            BitConverter.GetBytes((short)(size / 2)).CopyTo(bytes, 12);
            return bytes;
        }
    }

    /// <summary>
    /// A picture resource fetched on demand (GetImage), blank like the others unless it is given a caption
    /// (a key's label, e.g. "2\nABC"): then its first line is drawn large and the rest small below it.
    /// </summary>
    public sealed class PictureResource
    {
        private readonly string name;
        private readonly int size;
        private readonly string caption;
        private bool captionDrawn;

        public PictureResource(string name, int size, string caption = null)
        {
            this.name = name;
            this.size = size;
            this.caption = caption;
        }

        public Bitmap GetImage()
        {
            Bitmap image = PlaceholderArt.GetImage(name, size);
            lock (image)
            {
                if (caption != null && !captionDrawn)
                {
                    captionDrawn = true;
                    string[] lines = caption.Split('\n');
                    using (Graphics g = Graphics.FromImage(image))
                    using (var big = new Font(FontFamily.GenericSansSerif, size * 0.45f, FontStyle.Bold, GraphicsUnit.Pixel))
                    using (var small = new Font(FontFamily.GenericSansSerif, size * 0.25f, GraphicsUnit.Pixel))
                    using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                    {
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                        float split = lines.Length > 1 ? size * 0.62f : size;
                        g.DrawString(lines[0], big, Brushes.DimGray, new RectangleF(0, 0, size, split), format);
                        if (lines.Length > 1)
                            g.DrawString(lines[1], small, Brushes.DimGray, new RectangleF(0, split, size, size - split), format);
                    }
                }
            }
            return image;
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
