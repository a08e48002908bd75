using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Fensatix.Interact.Server;
using DevComponents.DotNetBar.Controls;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Queue Checkbox
    /// </summary>
    public class QueueCheckBox : CheckBoxX
    {
        #region Private Data Members
        /// <summary>
        /// Gets or sets the queue.
        /// </summary>
        /// <value>
        /// The queue.
        /// </value>
        private QueueManagementInfo Queue { get; set; }
        /// <summary>
        ///     Component designer
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        ///     Normal font style.   
        /// </summary>
        private Font m_normalFont;
        /// <summary>
        ///     Bold font style.
        /// </summary>
        private Font m_boldFont;
        /// <summary>
        ///     Italic font style.
        /// </summary>
        private Font m_italicFont;
        /// <summary>
        ///     The checked font.
        /// </summary>
        private Font m_checkedFont;
        /// <summary>
        ///     The unchecked font.
        /// </summary>
        private Font m_uncheckedFont;
        #endregion

        #region Public Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="QueueCheckBox"/> class.
        /// </summary>
        public QueueCheckBox()
        {
            // When the queue constructor is used, this runs first through this(), so layout
            // defaults are in place before fonts and text are applied.
            InitializeComponent();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="QueueCheckBox"/> class.
        /// </summary>
        /// <param name="queue">The queue.</param>
        public QueueCheckBox(QueueManagementInfo queue) : this()
        {
            Queue = queue;
            // Fonts must be set before the handler is attached, so that the handler never sees
            // CheckedFont or UnchekedFont unassigned and so that the starting font is not replaced
            // by a CheckedChanged event.
            setFonting();
            setEventHandlers();
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// Gets the queue number.
        /// </summary>
        /// <value>
        /// The queue number.
        /// </value>
        private int QueueNumber => Queue.Index;

        /// <summary>
        /// Gets the name of the text string
        /// </summary>
        /// <value>
        /// The name of the text string
        /// </value>
        private string TextString
            => System.Net.WebUtility.HtmlDecode(Queue.CallQueue.Name);
        /// <summary>
        ///     Gets or sets the regular font.
        /// </summary>
        /// <value>
        ///     The regular font.
        /// </value>
        private Font NormalFont
        {
            get { return m_normalFont; }
            set { m_normalFont = value; }
        }
        /// <summary>
        ///     Gets or sets the bold font.
        /// </summary>
        /// <value>
        ///     The bold font.
        /// </value>
        private Font BoldFont
        {
            get { return m_boldFont; }
            set { m_boldFont = value; }
        }
        /// <summary>
        ///     Gets or sets the italic font.
        /// </summary>
        /// <value>
        ///     The italic font.
        /// </value>
        private Font ItalicFont
        {
            get { return m_italicFont; }
            set { m_italicFont = value; }
        }

        /// <summary>
        ///     Gets or sets the checked font.
        /// </summary>
        /// <value>
        ///     The checked font.
        /// </value>
        private Font CheckedFont
        {
            get { return m_checkedFont; }
            set { m_checkedFont = value; }
        }

        /// <summary>
        ///     Gets or sets the unchecked font.
        /// </summary>
        /// <value>
        ///     The unchecked font.
        /// </value>
        private Font UnchekedFont
        {
            get { return m_uncheckedFont; }
            set { m_uncheckedFont = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the checkbox is actually checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [actual checked]; otherwise, <c>false</c>.
        /// </value>
        private bool actualChecked { get; set; }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether [initial checked].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [initial checked]; otherwise, <c>false</c>.
        /// </value>
        public bool InitialChecked
        {
            get { return Checked; }
            set
            {
                // actualChecked records only values assigned through this setter. A user toggle
                // changes Checked but not actualChecked, and the getter returns Checked.
                actualChecked = value;
                // Assigning Checked raises CheckedChanged if the value differs, which already
                // swaps the font. setFont then applies the same font again and also sets the
                // colours.
                Checked = value;
                setFont(value);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Sets the fonting.
        /// </summary>
        private void setFonting()
        {
            var fh = FontHelper.Instance;
            // The 10-point regular font is only the starting look. After any check change, the
            // font is either 11-point bold or 9-point regular, and nothing shown here restores the
            // 10-point font.
            Font = NormalFont = fh.GetFont(FontStyle.Regular, 10);
            CheckedFont = fh.GetFont(FontStyle.Bold, 11);
            UnchekedFont = fh.GetFont(FontStyle.Regular, 9);
            // The queue name is HTML-decoded for display, so "A &amp; B" shows as "A & B". This
            // needs Queue to be set, and the parameterless constructor leaves it null.
            Text = TextString;
        }

        /// <summary>
        /// Sets the event handlers.
        /// </summary>
        private void setEventHandlers()
        {
            CheckedChanged += changeFontToBold;
        }

        /// <summary>
        /// Changes the fonts when the user checks or unchecks the checkbox.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void changeFontToBold(object sender, EventArgs e)
        {
            // Only the font changes on a toggle. The green colours applied through InitialChecked
            // stay until InitialChecked is set again.
            Font = Checked ? CheckedFont : UnchekedFont;
        }
        /// <summary>
        ///     Sets the font to large when the queue is checked.
        /// </summary>
        private void setFont(bool setValue)
        {
            if (setValue)
            {
                ForeColor = Color.DarkGreen;
                BackColor = Color.LightGreen;
                Font = CheckedFont;
            }
            else
            {
                // Resetting lets the colours follow the ambient or default values again, instead
                // of keeping the green set for the checked state.
                ResetBackColor();
                ResetForeColor();
                Font = UnchekedFont;
            }
            
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            AutoSize = true;
            Location = new Point(0, 0);
            Margin = new Padding(0);
            Name = "";
            TabIndex = 0;
            ResumeLayout(false);
        }
        #endregion

        #region Overridden Methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            // The base class is always disposed, whether or not disposing is true.
            base.Dispose(disposing);
        }
        #endregion
    }
}
