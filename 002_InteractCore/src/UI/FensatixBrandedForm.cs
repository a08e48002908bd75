using System.Drawing;
using System.Windows.Forms;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Branded form that also shows the product logo on its brand strip (logon and about dialogs).
    /// </summary>
    public class FensatixBrandedForm : BrandedForm
    {
        /// <summary>
        /// Logo on the brand strip.
        /// </summary>
        protected PictureBox brandingPictureBox;

        private bool pictureCentered;
        private int pictureOffset;

        public FensatixBrandedForm()
        {
            brandingPictureBox = new PictureBox();
            brandingPictureBox.Name = "brandingPictureBox";
            brandingPictureBox.BackColor = Color.Transparent;
            brandingPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            brandingPictureBox.Size = new Size(120, 24);
            brandingPictureBox.Image = UIResource.Interact.ToBitmap();
            Controls.Add(brandingPictureBox);
            brandingPictureBox.BringToFront();
            brandingPanel.SizeChanged += (sender, e) => PlacePicture();
        }

        /// <summary>
        /// True to center the logo on the brand strip (moved down by <see cref="PictureOffset"/>); otherwise it stays where the form's designer put it.
        /// </summary>
        public bool PictureCentered
        {
            get { return pictureCentered; }
            set { pictureCentered = value; PlacePicture(); }
        }

        /// <summary>
        /// Pixels the logo is moved down from the middle of the brand strip.
        /// </summary>
        public int PictureOffset
        {
            get { return pictureOffset; }
            set { pictureOffset = value; PlacePicture(); }
        }

        private void PlacePicture()
        {
            if (!pictureCentered)
            {
                return;
            }

            brandingPictureBox.Location = new Point(
                brandingPanel.Left + (brandingPanel.Width - brandingPictureBox.Width) / 2,
                brandingPanel.Top + (brandingPanel.Height - brandingPictureBox.Height) / 2 + pictureOffset);
        }
    }
}
