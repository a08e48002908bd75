using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Fensatix.Interact.Utility;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Label that its owner paints into its own graphics (see <see cref="ControlRenderer"/>), with
    /// optional highlighted parts of the text (search matches).
    /// </summary>
    public class LabelRenderer : Label, ControlRenderer
    {
        private readonly List<string> highlights = new List<string>();

        public LabelRenderer()
        {
            BackColor = Color.Transparent;
        }

        /// <summary>
        /// Parts of the text that are shown highlighted.
        /// </summary>
        public IReadOnlyList<string> Highlights
        {
            get { return highlights; }
        }

        public void AddHighlight(string text)
        {
            if (!string.IsNullOrEmpty(text) && !highlights.Contains(text))
            {
                highlights.Add(text);
            }
        }

        public void ClearHighlights()
        {
            highlights.Clear();
        }

        /// <summary>
        /// Search matches shown highlighted (the same list as <see cref="Highlights"/>).
        /// </summary>
        public IReadOnlyList<string> SearchResults
        {
            get { return Highlights; }
        }

        public void AddSearchResult(string text)
        {
            AddHighlight(text);
        }

        public void ClearSearchResults()
        {
            ClearHighlights();
        }

        /// <summary>
        /// Offsets in the text where a search match starts; the word from each offset is shown highlighted.
        /// </summary>
        public List<int> UnformattedMatchingTextOffsets { get; } = new List<int>();

        public void ResetSearchMatch()
        {
            UnformattedMatchingTextOffsets.Clear();
        }

        /// <summary>
        /// Paints the label at its location in another control's graphics.
        /// </summary>
        public static void DrawLabelInGraphics(LabelRenderer label, Graphics graphics)
        {
            if (label == null || !label.Visible)
            {
                return;
            }

            GraphicsState state = graphics.Save();
            graphics.TranslateTransform(label.Left, label.Top);
            label.PaintToOtherControl(graphics);
            graphics.Restore(state);
        }

        public void PaintToOtherControl(Graphics graphics)
        {
            var bounds = new Rectangle(Point.Empty, Size);
            if (BackColor.A != 0)
            {
                using (var background = new SolidBrush(BackColor))
                {
                    graphics.FillRectangle(background, bounds);
                }
            }

            TextFormatFlags flags = FormatFlags();
            PaintHighlights(graphics, bounds, flags);
            TextRenderer.DrawText(graphics, Text, Font, bounds, ForeColor, flags);
        }

        private TextFormatFlags FormatFlags()
        {
            // a label of a set size with room for several lines wraps its words, as a Label does
            TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding
                | (!AutoSize && Height >= 3 * Font.Height ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine);
            if (AutoEllipsis)
            {
                flags |= TextFormatFlags.EndEllipsis;
            }

            switch (TextAlign)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    flags |= TextFormatFlags.Right;
                    break;
            }

            switch (TextAlign)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    flags |= TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    flags |= TextFormatFlags.Bottom;
                    break;
            }

            return flags;
        }

        private void PaintHighlights(Graphics graphics, Rectangle bounds, TextFormatFlags flags)
        {
            string text = Text ?? string.Empty;
            if ((highlights.Count == 0 && UnformattedMatchingTextOffsets.Count == 0) || text.Length == 0)
            {
                return;
            }

            int textWidth = TextRenderer.MeasureText(graphics, text, Font, bounds.Size, flags).Width;
            int start = (flags & TextFormatFlags.HorizontalCenter) != 0 ? (bounds.Width - textWidth) / 2
                : (flags & TextFormatFlags.Right) != 0 ? bounds.Width - textWidth : 0;

            using (var brush = new SolidBrush(ThemeSupport.FensatixHighlightYellow))
            {
                var spans = new List<KeyValuePair<int, int>>();
                foreach (string highlight in highlights)
                {
                    int index = text.IndexOf(highlight, StringComparison.CurrentCultureIgnoreCase);
                    if (index >= 0)
                    {
                        spans.Add(new KeyValuePair<int, int>(index, highlight.Length));
                    }
                }
                foreach (int offset in UnformattedMatchingTextOffsets)
                {
                    if (offset >= 0 && offset < text.Length)
                    {
                        int end = text.IndexOf(' ', offset);
                        spans.Add(new KeyValuePair<int, int>(offset, (end < 0 ? text.Length : end) - offset));
                    }
                }

                foreach (var span in spans)
                {
                    int index = span.Key;
                    int left = index == 0 ? 0 : TextRenderer.MeasureText(graphics, text.Substring(0, index), Font, bounds.Size, flags).Width;
                    int width = TextRenderer.MeasureText(graphics, text.Substring(index, span.Value), Font, bounds.Size, flags).Width;
                    graphics.FillRectangle(brush, new Rectangle(start + left, 0, width, bounds.Height));
                }
            }
        }
    }

    /// <summary>
    /// Picture box that its owner paints into its own graphics (see <see cref="ControlRenderer"/>).
    /// </summary>
    public class ImageRenderer : PassThroughPictureBox, ControlRenderer
    {
        public void PaintToOtherControl(Graphics graphics)
        {
            if (Image == null || !Visible)
            {
                return;
            }

            graphics.DrawImage(Image, ImageBounds());
        }

        private Rectangle ImageBounds()
        {
            Size size = Image.Size;
            switch (SizeMode)
            {
                case PictureBoxSizeMode.StretchImage:
                    return new Rectangle(Point.Empty, Size);
                case PictureBoxSizeMode.CenterImage:
                    return new Rectangle((Width - size.Width) / 2, (Height - size.Height) / 2, size.Width, size.Height);
                case PictureBoxSizeMode.Zoom:
                    float scale = Math.Min((float)Width / Math.Max(1, size.Width), (float)Height / Math.Max(1, size.Height));
                    int width = (int)(size.Width * scale);
                    int height = (int)(size.Height * scale);
                    return new Rectangle((Width - width) / 2, (Height - height) / 2, width, height);
                default:
                    return new Rectangle(Point.Empty, size);
            }
        }
    }

    /// <summary>
    /// Label that lets mouse input through to the control under it (like <see cref="PassThroughPanel"/>).
    /// </summary>
    public class PassThroughLabel : Label
    {
        private const int WM_NCHITTEST = 0x84;
        private static readonly IntPtr HTTRANSPARENT = (IntPtr)(-1);

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_NCHITTEST)
            {
                m.Result = HTTRANSPARENT;
                return;
            }

            base.WndProc(ref m);
        }
    }

    /// <summary>
    /// Rich text label whose height follows its content.
    /// </summary>
    public class AutoSizingRichTextLabel : RichTextLabel
    {
        protected override void OnContentsResized(ContentsResizedEventArgs e)
        {
            base.OnContentsResized(e);
            int height = e.NewRectangle.Height + Margin.Vertical;
            if (Dock != DockStyle.Fill && Height != height)
            {
                Height = height;
            }
        }
    }
}
