/*
 * Shows a small image button whose picture swaps between a normal and a hover image as the mouse
 * enters and leaves. Every instance shares one static Office2007Renderer. The first instance to be
 * built, under a lock, fills that renderer's color table by copying the BlueOrb button states from
 * the global renderer. Hover, pressed and disabled states are then set to the default background
 * with no outer border. Later instances only attach the shared renderer.
 */
using System;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Rendering;
using Fensatix.Interact.UI.Framework;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.UI
{
    /// <summary>
    ///     A small x button that clears the search results
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExCAPExiveClassCoupling", Justification = "Not worried about the maint for this, since it is so small.")]
    [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "This is not a singleton, so we can't have this static")]
    public class SearchClearButton : MetroUIButtonX
    {
        /// <summary>
        /// returns the ClearRenderer
        /// </summary>
        private static Office2007Renderer clearRenderer;
        /// <summary>
        /// Shared by every instance; it is created by the first InitializeColorTable call and
        /// reused by all later buttons.
        /// </summary>
        private static Office2007Renderer ClearRenderer { get { return clearRenderer; } set { clearRenderer = value; } }

        private static bool colorTableInitialized;
        /// <summary>
        /// Set once the shared color table has been built, so later constructors skip the copy from
        /// the global renderer.
        /// </summary>
        private static bool ColorTableInitialized { get { return colorTableInitialized; } set { colorTableInitialized = value; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public SearchClearButton() : base()
        {
            InitializeComponent();
            InitializeColorTable();
        }

        /// <summary>
        /// Lock object to make sure we don't double init the static fields
        /// </summary>
        static object initializationLock = new object();

        /// <summary>
        /// Initializes the color table
        /// </summary>
        private void InitializeColorTable()
        {
            // The null check and the flag test both sit inside the lock, so a second constructor
            // waits until the table is assigned before it attaches the renderer.
            lock (initializationLock)
            {
                if (ClearRenderer == null)
                {
                    ClearRenderer = new Office2007Renderer();
                }
                RenderMode = eRenderMode.System;
                Renderer = ClearRenderer;

                // The flag is set even when the global renderer was not an Office2007Renderer; the
                // table then stays unfilled and the copy is not retried.
                if (ColorTableInitialized == false)
                {
                    Office2007ColorTable clrTable = new Office2007ColorTable();
                    InitializeColorTable(clrTable);

                    ClearRenderer.ColorTable = clrTable;

                    ColorTableInitialized = true;
                }
            }
        }

        /// <summary>
        /// initalizes the color table
        /// </summary>
        /// <param name="clrTable"></param>
        private void InitializeColorTable(Office2007ColorTable clrTable)
        {
            // All source colors come from the application-wide renderer; with any other renderer
            // type the new table is left as constructed.
            Office2007Renderer o = DevComponents.DotNetBar.Rendering.GlobalManager.Renderer as Office2007Renderer;
            if (o == null)
            {
                return;
            }
            Office2007ColorTable clrTable2 = o.ColorTable;

            clrTable.ButtonItemColors[eButtonColor.BlueOrb].Default = new ButtonBackgroundColor(clrTable2.ButtonItemColors[eButtonColor.BlueOrb].Default);
            // Make this change because in office there doesn't seem to be a background for not :HotTracked button. If we don't do this, our 
            // button's border will disapear when the mouse leaves the control, which we don't like.
            clrTable.ButtonItemColors[eButtonColor.BlueOrb].Default.OuterBorderWidth = 1;
            // Each state gets its own new ButtonBackgroundColor built from the matching global
            // state before its fields are changed.
            clrTable.ButtonItemColors[eButtonColor.BlueOrb].MouseOver = new ButtonBackgroundColor(clrTable2.ButtonItemColors[eButtonColor.BlueOrb].MouseOver);
            // Hover uses the default background with a zero border, so entering the button changes
            // only the image set in OnMouseEnter.
            clrTable.ButtonItemColors[eButtonColor.BlueOrb].MouseOver.Background = clrTable.ButtonItemColors[eButtonColor.BlueOrb].Default.Background;
            clrTable.ButtonItemColors[eButtonColor.BlueOrb].MouseOver.OuterBorderWidth = 0;
            clrTable.ButtonItemColors[eButtonColor.BlueOrb].Pressed = new ButtonBackgroundColor(clrTable2.ButtonItemColors[eButtonColor.BlueOrb].Pressed);
            // This reads the MouseOver background just set above, so pressed, hover and default
            // all share one background.
            clrTable.ButtonItemColors[eButtonColor.BlueOrb].Pressed.Background = clrTable.ButtonItemColors[eButtonColor.BlueOrb].MouseOver.Background;
            clrTable.ButtonItemColors[eButtonColor.BlueOrb].Pressed.OuterBorderWidth = 0;
            clrTable.ButtonItemColors[eButtonColor.BlueOrb].Disabled = new ButtonBackgroundColor(clrTable2.ButtonItemColors[eButtonColor.BlueOrb].Disabled);
            // Disabled also takes the default background, so a disabled button looks like an idle
            // one without a border.
            clrTable.ButtonItemColors[eButtonColor.BlueOrb].Disabled.Background = clrTable.ButtonItemColors[eButtonColor.BlueOrb].Default.Background;
            clrTable.ButtonItemColors[eButtonColor.BlueOrb].Disabled.OuterBorderWidth = 0;
        }

        #region Images

        private Image normalImage;
        private Image NormalImage { get { return normalImage; } set { normalImage = value; } }

        private Image mouseOverImage;
        private Image MouseOverImage { get { return mouseOverImage; } set { mouseOverImage = value; } }

        protected override void OnMouseEnter(EventArgs e)
        {
            // The hover image is also the PressedImage, so the picture stays the same while the
            // mouse is down.
            Image = MouseOverImage;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            Image = NormalImage;
            base.OnMouseLeave(e);
        }
        /// <summary>
        /// Sets the normal and hover images that the mouse handlers switch between; the button
        /// starts with the normal image.
        /// </summary>
        private void InitializeComponent()
        {
            this.Image = NormalImage = Properties.Resources.clear_btn;
            this.PressedImage = MouseOverImage = Properties.Resources.clear_btn_hover;
        }

        #endregion
    }


}
