/*
 * A DotNetBar panel that holds one content control and scrolls it with a separate horizontal and
 * vertical scroll bar. The panel stays inert until InitializeContainer runs. That call places the
 * panel and both bars into a host container and sizes the panel to the host. It then builds one
 * ScrollingManager over proxies for the content, the panel and the bars, and shares it with a
 * sizer and a mouse-wheel scroller. InnerPanel makes a default content panel if none was given.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.ScrollBar;
using Singletons;
using System.ComponentModel;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    public class SimpleScrollPanel : PanelEx
    {
        #region Fields
        /// <summary>
        /// The single scrolled control, set only by AddContentControl, so it is null until
        /// InitializeContainer or InnerPanel runs.
        /// </summary>
        private Control Content { get; set; }      

        /// <summary>
        /// Null until InitializeContainer runs, so earlier wheel events reach only the base
        /// handler.
        /// </summary>
        private ConfigMouseWheelScroller _mouseScroller;

        private IContainer components = null;
        private HScrollBarAdv hScrollBarAdv1;
        private DevComponents.DotNetBar.VScrollBarAdv vScrollBarAdv1;
        #endregion

        #region Constructors
        public SimpleScrollPanel()
        {
            InitializeComponent();
        }

        public void InitializeContainer(Control content, Control container)
        {
            AddContentControl(content);
            // The bars go into the container, not this panel, so they are siblings of the panel
            // rather than its children.
            container.Controls.Add(this);
            container.Controls.Add(hScrollBarAdv1);
            container.Controls.Add(vScrollBarAdv1);

            Height = container.Height;
            Width = container.Width;
            // Uses the panel width assigned just above, so this step must come after it.
            content.Width = Width;
			
            // The sizer and the mouse scroller share this one manager, so both act on the same
            // content and bar positions.
            var scrollMgr = new ScrollingManager(new PanelSizePositionProxy(content), new PanelSizePositionProxy(this), new ScrollbarProxy(hScrollBarAdv1, vScrollBarAdv1, EmbeddedBinaryReader.ReadInt32(408116)));
            new ConfigScrollPanelSizer(container, this, scrollMgr).Start();

            _mouseScroller = new ConfigMouseWheelScroller(container, scrollMgr);
            _mouseScroller.SubscribeControl(container);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            _mouseScroller?.MouseWheelScroll(this, e);
            base.OnMouseWheel(e);
        }

        /// <summary>The panel that holds the scrolled content; made on first use when no content was given.</summary>
        public Control InnerPanel
        {
            get
            {
                if (Content == null)
                    AddContentControl(new PanelEx());
                return Content;
            }
        }

        /// <summary>
        /// PointToClient treats pt as screen coordinates. The result is the direct child of Content
        /// under that point, or null if there is none. Content must already exist.
        /// </summary>
        public Control GetItemAt(System.Drawing.Point pt)
        {
            var containerPt = Content.PointToClient(pt);
            return Content.GetChildAtPoint(containerPt);
        }
        #endregion
        #region Methods
        /// <summary>
        /// Earlier content is not removed; the new control is added beside it and replaces the
        /// Content reference.
        /// </summary>
        private void AddContentControl(Control c)
        {
            c.Anchor = (AnchorStyles)EmbeddedBinaryReader.ReadInt32(408120);
            Controls.Add(c);

            Content = c;
        }
        #endregion
        #region Disposal
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Designer Code
        /// <summary>
        /// Both bars are created here but not added to Controls; InitializeContainer places them in
        /// the host.
        /// </summary>
        private void InitializeComponent()
        {
            this.hScrollBarAdv1 = new DevComponents.DotNetBar.ScrollBar.HScrollBarAdv();
            this.vScrollBarAdv1 = new DevComponents.DotNetBar.VScrollBarAdv();
            this.SuspendLayout();
            // 
            // hScrollBarAdv1
            // 
            this.hScrollBarAdv1.Height = EmbeddedBinaryReader.ReadInt32(408124);
            this.hScrollBarAdv1.Location = new System.Drawing.Point(EmbeddedBinaryReader.ReadInt32(408128), EmbeddedBinaryReader.ReadInt32(408132));
            this.hScrollBarAdv1.Name = EmbeddedStringTable.ReadString(1379172);
            this.hScrollBarAdv1.Size = new System.Drawing.Size(EmbeddedBinaryReader.ReadInt32(408136), EmbeddedBinaryReader.ReadInt32(408140));
            this.hScrollBarAdv1.TabIndex = EmbeddedBinaryReader.ReadInt32(408144);
            this.hScrollBarAdv1.Visible = EmbeddedBinaryReader.ReadInt32(408148) != 0;
            // 
            // vScrollBarAdv1
            // 
            this.vScrollBarAdv1.Location = new System.Drawing.Point(EmbeddedBinaryReader.ReadInt32(408152), EmbeddedBinaryReader.ReadInt32(408156));
            this.vScrollBarAdv1.Name = EmbeddedStringTable.ReadString(1379211);
            this.vScrollBarAdv1.Size = new System.Drawing.Size(EmbeddedBinaryReader.ReadInt32(408160), EmbeddedBinaryReader.ReadInt32(408164));
            this.vScrollBarAdv1.TabIndex = EmbeddedBinaryReader.ReadInt32(408168);
            this.vScrollBarAdv1.Visible = EmbeddedBinaryReader.ReadInt32(408172) != 0;
            this.vScrollBarAdv1.Width = EmbeddedBinaryReader.ReadInt32(408176);
            // 
            // SimpleScrollPanel
            // 
            this.BackColor = System.Drawing.Color.White;
            this.ResumeLayout(EmbeddedBinaryReader.ReadInt32(408180) != 0);

        }
        #endregion
    }
}
