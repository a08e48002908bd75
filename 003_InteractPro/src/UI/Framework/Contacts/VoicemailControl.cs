using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.Data;
using Fensatix.Interact.Server;
using Fensatix.Interact.Utility;
using DevComponents.DotNetBar;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    /// <summary>
    /// The control that shows one voicemail of the voicemail list: the caller and the time and length of
    /// the message, a play/stop button and a dot while the message has not been seen. The controls are
    /// pooled by <see cref="VoicemailControlProxy.VoicemailControlCache"/> and given to another proxy with <see cref="Init"/>.
    /// </summary>
    public class VoicemailControl : DraggableClickPanel
    {
        private const int PlayButtonSize = 16;
        private const int NotSeenDotSize = 8;
        private const int LabelMargin = 6;

        private static int controlCounter;

        /// <summary>
        /// Unique id of this control instance.
        /// </summary>
        public readonly int ControlId;

        private readonly Label contactLabel;
        private readonly Label numberLabel;
        private readonly Font regularFont;
        private readonly Font matchFont;
        private VoicemailControlProxy proxy;
        private ContactDropTargets dropTargets;
        private UserState state;
        private bool showLines;
        private bool resizing;

        public VoicemailControl(VoicemailControlProxy proxy)
            : base(proxy)
        {
            ControlId = ++controlCounter;
            regularFont = Font;
            matchFont = new Font(Font, FontStyle.Bold);
            contactLabel = new Label { AutoSize = false, BackColor = Color.Transparent, Name = "contactLabel" };
            numberLabel = new Label { AutoSize = false, BackColor = Color.Transparent, Name = "numberLabel", ForeColor = SystemColors.GrayText };
            foreach (Label label in new[] { contactLabel, numberLabel })
            {
                label.MouseClick += (s, e) => OnMouseClick(e);
                Controls.Add(label);
            }
            DoubleBuffered = true;
            Init(proxy);
        }

        public VoicemailControlProxy Proxy
        {
            get { return proxy; }
        }

        /// <summary>Id of the voicemail shown.</summary>
        public long Id
        {
            get { return proxy?.InboundVoicemail?.Id ?? 0; }
        }

        /// <summary>When the voicemail shown was left, for sorting the list.</summary>
        public long DateCreatedTicks
        {
            get { return proxy?.InboundVoicemail?.Received.Ticks ?? 0; }
        }

        public string ContactLabelText
        {
            get { return contactLabel.Text; }
            set { InvokeIfNeeded(() => contactLabel.Text = value); }
        }

        public string NumberLabelText
        {
            get { return numberLabel.Text; }
            set { InvokeIfNeeded(() => numberLabel.Text = value); }
        }

        public UserState State
        {
            get { return state; }
            set
            {
                state = value;
                InvokeIfNeeded(Invalidate);
            }
        }

        /// <summary>Shows the separator line under the entry.</summary>
        public bool ShowLines
        {
            get { return showLines; }
            set
            {
                showLines = value;
                InvokeIfNeeded(Invalidate);
            }
        }

        /// <summary>While true the list is being resized: the layout waits until it ends.</summary>
        public bool Resizing
        {
            get { return resizing; }
            set
            {
                resizing = value;
                if (!resizing)
                {
                    InvokeIfNeeded(LayoutLabels);
                }
            }
        }

        /// <summary>
        /// Gives this (pooled) control to a proxy.
        /// </summary>
        public VoicemailControl Init(VoicemailControlProxy voicemailControlProxy)
        {
            proxy = voicemailControlProxy;
            dropTargets = null;
            ResetControl();
            return this;
        }

        internal void ResetControl()
        {
            InvokeIfNeeded(() =>
            {
                ClearSearchMatches();
                LayoutLabels();
                Invalidate();
            });
        }

        internal void UpdatePlaybackImage()
        {
            InvokeIfNeeded(() => Invalidate(PlayButtonBounds));
        }

        internal void UpdateNotSeenDot()
        {
            InvokeIfNeeded(() => Invalidate(NotSeenDotBounds));
        }

        /// <summary>
        /// Lets the proxy fill in the tooltip.
        /// </summary>
        public void OnToolTipOpening(SuperTooltipEventArgs e)
        {
            proxy?.OnToolTipOpening(e);
        }

        #region Drag-and-Drop

        public void SetDropTargets(ContactDropTargets targets)
        {
            dropTargets = targets;
            dropTargets?.OnAddedToControl();
            Invalidate();
        }

        public void RemoveDropTargets()
        {
            dropTargets = null;
            Invalidate();
        }

        public void DoDragEnter(DragEventArgs drgevent)
        {
            DoDragOver(drgevent);
        }

        public void DoDragLeave()
        {
            dropTargets?.DoDragLeave();
        }

        public void DoDragOver(DragEventArgs drgevent)
        {
            if (dropTargets == null) return;
            dropTargets.DoDragOver(PointToClient(new Point(drgevent.X, drgevent.Y)));
            drgevent.Effect = dropTargets.Over != ContactDropTargets.DropTargetType.None ? DragDropEffects.Copy : DragDropEffects.None;
        }

        #endregion

        #region Search highlighting

        /// <summary>
        /// Shows in bold the labels whose text holds a matched search string.
        /// </summary>
        public void SetHighlightInformation(IReadOnlyList<SearchResultInfo> matches)
        {
            InvokeIfNeeded(() =>
            {
                foreach (Label label in new[] { contactLabel, numberLabel })
                {
                    bool matched = matches.Any(match => match.MatchedStrings.Any(text => !string.IsNullOrEmpty(text) &&
                        (label.Text ?? string.Empty).IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0));
                    label.Font = matched ? matchFont : regularFont;
                }
            });
        }

        public void ClearSearchMatches()
        {
            InvokeIfNeeded(() =>
            {
                contactLabel.Font = regularFont;
                numberLabel.Font = regularFont;
            });
        }

        #endregion

        #region Layout and painting

        private Rectangle PlayButtonBounds
        {
            get { return new Rectangle(LabelMargin, (Height - PlayButtonSize) / 2, PlayButtonSize, PlayButtonSize); }
        }

        private Rectangle NotSeenDotBounds
        {
            get { return new Rectangle(Width - LabelMargin - NotSeenDotSize, (Height - NotSeenDotSize) / 2, NotSeenDotSize, NotSeenDotSize); }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (!resizing)
            {
                LayoutLabels();
            }
        }

        private void LayoutLabels()
        {
            int left = PlayButtonBounds.Right + LabelMargin;
            int width = Math.Max(0, NotSeenDotBounds.Left - LabelMargin - left);
            int lineHeight = Math.Max(1, Height / 2);
            contactLabel.SetBounds(left, 0, width, lineHeight);
            numberLabel.SetBounds(left, lineHeight, width, Height - lineHeight);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && PlayButtonBounds.Contains(e.Location) && proxy != null)
            {
                proxy.TogglePlayback();
                return;
            }
            base.OnMouseClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (proxy == null)
            {
                return;
            }

            Graphics g = e.Graphics;
            Rectangle button = PlayButtonBounds;
            using (var brush = new SolidBrush(ForeColor))
            {
                switch (proxy.CurrentPlaybackState)
                {
                    case VoicemailControlProxy.VmPlaybackState.Playing:
                        g.FillRectangle(brush, Rectangle.Inflate(button, -3, -3));
                        break;
                    case VoicemailControlProxy.VmPlaybackState.Downloading:
                        g.DrawEllipse(Pens.Gray, Rectangle.Inflate(button, -2, -2));
                        break;
                    default:
                        g.FillPolygon(brush, new[]
                        {
                            new Point(button.Left + 3, button.Top + 2),
                            new Point(button.Right - 2, button.Top + button.Height / 2),
                            new Point(button.Left + 3, button.Bottom - 2)
                        });
                        break;
                }
            }

            InboundVoicemail voicemail = proxy.InboundVoicemail;
            if (voicemail != null && !voicemail.IsRead)
            {
                g.FillEllipse(Brushes.DodgerBlue, NotSeenDotBounds);
            }

            if (showLines)
            {
                g.DrawLine(SystemPens.ControlLight, 0, Height - 1, Width, Height - 1);
            }
        }

        #endregion

        private void InvokeIfNeeded(Action action)
        {
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(action);
                return;
            }
            action();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                matchFont.Dispose();
                dropTargets = null;
            }
            base.Dispose(disposing);
        }
    }
}
