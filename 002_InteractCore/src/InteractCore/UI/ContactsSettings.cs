/*
 * Shows a contact image in a settings panel and lets the user pick a new one from a file or clear
 * it, keeping the bytes in a ContactsConfigElement. A UserImageUpdater supplies the stored bytes
 * and whether the image may be changed. When the panel is shown, or the updater raises
 * UpdateImage, those bytes are loaded unless the user has just picked a file. When the element
 * raises ChangesSaved, its bytes are sent back through the updater. Control changes are queued
 * with BeginInvokeIfRequired so they run on the control's thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Common;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI.Config.Configs.Contacts;
using Fensatix.Interact.UI.Contacts;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Interact.UI.Properties;
using Fensatix.Interact.Utility;
using Fensatix.Utility;
using DevComponents.DotNetBar;

namespace Fensatix.Interact.UI
{
  public class ContactSettings : ConfigurationPanel
  {
    private readonly Font boldBorderFont;
    private readonly Font borderFont;
    private ContactsConfigElement configElement;
    private UserImageUpdater imageUpdater;

    /// <summary>
    /// The flag indicating if the user changed the image by clicking the "Changes Image" button
    /// </summary>
    private bool userChangedImage;

    private IContainer components;
    protected Panel background;
    private PictureBox c_user_icon;
    private MetroUIButtonX c_clear_image_btn;
    private MetroUIButtonX c_change_image_btn;
    private LabelX c_tip_label;
    private LabelX c_title_label;
    private OpenFileDialog c_file_picker;

    public ContactSettings()
    {
      boldBorderFont = FontHelper.Instance.CreateFont(FontStyle.Bold, 8.25F);
      borderFont = FontHelper.Instance.CreateFont(FontStyle.Bold, 12.25F);
      InitializeComponent();
      InitializeStrings();
      Shown += OnShown;
    }

    /// <summary>
    /// The setter moves the UpdateImage subscription from the old updater to the new one, reusing
    /// OnShown as the handler. It dereferences value straight away, so null must not be assigned.
    /// The GetHasImage callback only records analytics.
    /// </summary>
    public UserImageUpdater ImageUpdater
    {
      private get { return imageUpdater; }
      set
      {
        if (imageUpdater != null)
        {
          imageUpdater.UpdateImage -= OnShown;
        }
        imageUpdater = value;
        imageUpdater.UpdateImage += OnShown;
        imageUpdater.GetHasImage(hasImage =>
        {
          if (hasImage)
          {
            FeatureUsageTracker.Instance.LogFeatureMaxValue(Analytics.Feature.FensatixBuddy,
              Analytics.FeatureStat.ContactImageReceived);
          }
        });
      }
    }

    public ContactsConfigElement ConfigElement
    {
      get { return configElement; }
      set
      {
        // Returning on the same instance keeps ChangesSaved from being subscribed twice.
        if (configElement == value)
        {
          return;
        }
        if (configElement != null)
        {
          configElement.ChangesSaved -= ImageUpdater_CheckChanged;
        }
        configElement = value;
        configElement.ChangesSaved += ImageUpdater_CheckChanged;
        base.ConfigElement = value;
      }
    }

    /// <summary>
    /// While the user's own pick is unsaved, a reload would overwrite it with the stored bytes, so
    /// the reload is skipped.
    /// </summary>
    private void OnShown(object sender, EventArgs e)
    {
      if (!userChangedImage)
      {
        this.BeginInvokeIfRequired(UpdateImage);
      }
    }

    /// <summary>
    /// Runs in two steps. The updater hands the bytes to a callback, and only then are the element
    /// and the picture updated.
    /// </summary>
    public void UpdateImage()
    {
      ImageUpdater.GetImageBytes(imageBytes => { setImageBytesToConfigElement(imageBytes); });
    }

    /// <summary>
    /// Hides both buttons and swaps the tip text when the updater reports that the image cannot be
    /// changed.
    /// </summary>
    private void setCanSetImageState(bool canSetImage)
    {
      this.BeginInvokeIfRequired(() =>
      {
        if (canSetImage)
        {
          c_change_image_btn.Visible = true;
          c_clear_image_btn.Visible = true;
          c_tip_label.Text = UIStrings.Contact_ImageDescription;
        }
        else
        {
          c_change_image_btn.Visible = false;
          c_clear_image_btn.Visible = false;
          c_tip_label.Text = UIStrings.Contact_CantChangeImage;
        }
      });
    }

    private void InitializeStrings()
    {
      c_title_label.Font = borderFont;
      c_change_image_btn.Font = boldBorderFont;
      c_clear_image_btn.Font = boldBorderFont;
      c_tip_label.Font = boldBorderFont;
      c_title_label.Text = UIStrings.Contact_ImageTitle;
      c_tip_label.Text = UIStrings.Contact_ImageDescription;
      c_change_image_btn.Text = UIStrings.ContactEdit_AddImage;
      c_clear_image_btn.Text = UIStrings.ContactEdit_ClearImage;
      c_change_image_btn.Click += c_change_image_btn_Click;
      c_clear_image_btn.Click += c_clear_image_btn_Click;
      c_clear_image_btn.Visible = false;
      BackColor = ThemeSupport.OptionsTabPane;
      background.BackColor = ThemeSupport.OptionsTabPane;
      c_title_label.ForeColor = ThemeSupport.ImportantText;
      c_tip_label.ForeColor = ThemeSupport.Text;
    }

    /// <summary>
    /// Resets the flag when the element's values are applied again, so the next Shown or
    /// UpdateImage reloads from the updater.
    /// </summary>
    protected override void SetControlsFromConfigurationElement()
    {
      userChangedImage = false;
    }

    private void c_clear_image_btn_Click(object sender, EventArgs e)
    {
      clearImage();
      // After a clear, nothing is held back, so later reloads may replace the picture again.
      userChangedImage = false;
    }

    private void c_change_image_btn_Click(object sender, EventArgs e)
    {
      if (c_file_picker.ShowDialog(this) != DialogResult.OK)
      {
        return;
      }
      // Bytes must be set before updateImageOnForm, because updateImageOnUi draws from
      // ConfigElement.Bytes. A cancelled dialog leaves everything unchanged.
      ConfigElement.Bytes = ContactUtils.GetResizedImageBytesFromFile(c_file_picker.FileName);
      updateImageOnForm();
      userChangedImage = true;
    }

    private void updateImageOnForm()
    {
      this.BeginInvokeIfRequired(updateImageOnUi);
    }

    private void clearImage()
    {
      this.BeginInvokeIfRequired(clearImageOnUI);
    }

    /// <summary>
    /// On save, the element's current bytes, which may be null after a clear, are passed to the
    /// updater.
    /// </summary>
    private void ImageUpdater_CheckChanged(object sender, EventArgs e)
    {
      ImageUpdater.SetImageBytes(ConfigElement.Bytes);
    }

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

    private void InitializeComponent()
    {
      background = new Panel();
      c_user_icon = new PictureBox();
      c_change_image_btn = new MetroUIButtonX();
      c_clear_image_btn = new MetroUIButtonX();
      c_title_label = new LabelX();
      c_tip_label = new LabelX();
      c_file_picker = new OpenFileDialog();
      background.SuspendLayout();
      ((ISupportInitialize)c_user_icon).BeginInit();
      SuspendLayout();
      //
      // background
      //
      background.BackColor = ThemeSupport.OptionsTabPane;
      background.Controls.Add(c_user_icon);
      background.Controls.Add(c_change_image_btn);
      background.Controls.Add(c_clear_image_btn);
      background.Controls.Add(c_title_label);
      background.Controls.Add(c_tip_label);
      background.Dock = DockStyle.Fill;
      background.Location = new Point(0, 0);
      background.Name = "background";
      background.Size = new Size(500, 300);
      background.TabIndex = 0;
      background.Text = "";
      //
      // c_user_icon
      //
      c_user_icon.Location = new Point(20, 50);
      c_user_icon.Name = "c_user_icon";
      c_user_icon.Size = new Size(90, 90);
      c_user_icon.SizeMode = PictureBoxSizeMode.Zoom;
      c_user_icon.TabIndex = 1;
      c_user_icon.TabStop = false;
      //
      // c_change_image_btn
      //
      c_change_image_btn.AccessibleRole = AccessibleRole.PushButton;
      c_change_image_btn.ColorTable = eButtonColor.OrangeWithBackground;
      c_change_image_btn.FocusCuesEnabled = false;
      c_change_image_btn.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
      c_change_image_btn.ImageFixedSize = new Size(16, 16);
      c_change_image_btn.Location = new Point(130, 60);
      c_change_image_btn.Name = "c_change_image_btn";
      c_change_image_btn.Size = new Size(120, 26);
      c_change_image_btn.Style = eDotNetBarStyle.StyleManagerControlled;
      c_change_image_btn.TabIndex = 2;
      //
      // c_clear_image_btn
      //
      c_clear_image_btn.AccessibleRole = AccessibleRole.PushButton;
      c_clear_image_btn.ColorTable = eButtonColor.OrangeWithBackground;
      c_clear_image_btn.FocusCuesEnabled = false;
      c_clear_image_btn.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
      c_clear_image_btn.ImageFixedSize = new Size(16, 16);
      c_clear_image_btn.Location = new Point(130, 100);
      c_clear_image_btn.Name = "c_clear_image_btn";
      c_clear_image_btn.Size = new Size(120, 26);
      c_clear_image_btn.Style = eDotNetBarStyle.StyleManagerControlled;
      c_clear_image_btn.TabIndex = 3;
      //
      // c_title_label
      //
      c_title_label.AutoSize = true;
      c_title_label.BackgroundStyle.CornerType = eCornerType.Square;
      c_title_label.Location = new Point(20, 15);
      c_title_label.Name = "c_title_label";
      c_title_label.Size = new Size(100, 22);
      c_title_label.Style = eDotNetBarStyle.StyleManagerControlled;
      c_title_label.TabIndex = 4;
      c_title_label.Text = "";
      //
      // c_tip_label
      //
      c_tip_label.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      c_tip_label.BackgroundStyle.CornerType = eCornerType.Square;
      c_tip_label.Location = new Point(20, 150);
      c_tip_label.Name = "c_tip_label";
      c_tip_label.Size = new Size(460, 40);
      c_tip_label.Style = eDotNetBarStyle.StyleManagerControlled;
      c_tip_label.TabIndex = 5;
      c_tip_label.Text = "";
      c_tip_label.WordWrap = true;
      //
      // c_file_picker
      //
      c_file_picker.DefaultExt = "jpg";
      c_file_picker.Filter = "Image Files|*.jpg;*.jpeg;*.png;*.bmp;*.gif";
      //
      // ContactSettings
      //
      BackColor = ThemeSupport.OptionsTabPane;
      Controls.Add(background);
      Name = "ContactSettings";
      Size = new Size(500, 300);
      background.ResumeLayout(false);
      background.PerformLayout();
      ((ISupportInitialize)c_user_icon).EndInit();
      ResumeLayout(false);
    }

    /// <summary>
    /// Bytes is read after UpdateInitialBytes, so clearing or drawing follows what that call leaves
    /// there. Only after that is the updater asked whether changes are allowed.
    /// </summary>
    private void setImageBytesToConfigElement(byte[] bytes)
    {
      ConfigElement.UpdateInitialBytes(bytes);
      if (ConfigElement.Bytes == null)
      {
        clearImage();
      }
      else
      {
        updateImageOnForm();
      }
      ImageUpdater.GetCanSetImage(setCanSetImageState);
    }

    private void updateImageOnUi()
    {
      try
      {
        // If the bytes cannot be converted to an image, the panel falls back to clearing. The
        // button then keeps its Add label, and the clear button stays hidden.
        c_user_icon.Image = (Bitmap)new ImageConverter().ConvertFrom(ConfigElement.Bytes);
      }
      catch (Exception)
      {
        Trace.Instance.TraceWarning("Exception displaying given image. Removing image");
        clearImage();
        return;
      }
      c_change_image_btn.Text = UIStrings.ContactEdit_ChangeImage;
      c_clear_image_btn.Visible = true;
    }

    private void clearImageOnUI()
    {
      c_user_icon.Image = UIResource.ic_system_icon_fensatix_user_light_90;
      c_change_image_btn.Text = UIStrings.ContactEdit_AddImage;
      c_clear_image_btn.Visible = false;
      // Setting Bytes to null here means a later save sends no image to the updater.
      ConfigElement.Bytes = null;
    }
  }
}
