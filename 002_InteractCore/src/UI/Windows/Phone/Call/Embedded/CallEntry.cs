using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Fensatix.Interact.Phone;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// A call shown in a list of calls.  The entry keeps the call; its control is created when the entry is shown.
    /// </summary>
    public abstract class CallEntry : ScrollPanelItem
    {
        private readonly Call call;

        protected CallEntry(Call call, int width, int height)
            : base(width, height)
        {
            this.call = call;
        }

        /// <summary>
        /// The call this entry shows.
        /// </summary>
        public Call Call
        {
            get { return call; }
        }

        protected abstract CallEntryControl CreateNewCallEntryControl();

        protected override Control CreateNewControl()
        {
            return CreateNewCallEntryControl();
        }
    }

    /// <summary>
    /// Control of a call entry: the caller's name and number and up to three buttons.  The second button
    /// takes the call off the display.
    /// </summary>
    public abstract class CallEntryControl : UserControl
    {
        protected Label nameLabel;
        protected Label callNumLabel;
        protected ButtonX button1;
        protected ButtonX button2;
        protected ButtonX button3;

        private readonly CallEntry entry;

        protected CallEntryControl(CallEntry entry)
        {
            this.entry = entry;

            SuspendLayout();
            nameLabel = new Label { Name = "nameLabel", Location = new Point(4, 2), AutoEllipsis = true };
            callNumLabel = new Label { Name = "callNumLabel", Location = new Point(4, 18), AutoEllipsis = true };
            button1 = new ButtonX { Name = "button1", Size = new Size(20, 16), Visible = false };
            button2 = new ButtonX { Name = "button2", Size = new Size(20, 16), Text = "X" };
            button3 = new ButtonX { Name = "button3", Size = new Size(20, 16), Visible = false };
            button2.Click += OnRemoveClick;

            nameLabel.Font = FontHelper.Instance.CreateFont(FontStyle.Bold, FontHelper.FONT_8_25_POINTS);
            callNumLabel.Font = FontHelper.Instance.CreateFont(FontStyle.Regular, FontHelper.FONT_8_25_POINTS);
            nameLabel.ForeColor = callNumLabel.ForeColor = ThemeSupport.Text;
            BackColor = ThemeSupport.WindowBackground;

            Controls.Add(nameLabel);
            Controls.Add(callNumLabel);
            Controls.Add(button1);
            Controls.Add(button2);
            Controls.Add(button3);
            ResumeLayout(false);

            UpdateCallDisplay();
        }

        /// <summary>
        /// The call of this control's entry.
        /// </summary>
        public Call Call
        {
            get { return entry == null ? null : entry.Call; }
        }

        /// <summary>
        /// Shows the call's current caller name and number.
        /// </summary>
        public void UpdateCallDisplay()
        {
            Call call = Call;
            if (call == null)
            {
                nameLabel.Text = callNumLabel.Text = string.Empty;
                return;
            }

            string name = call.CIDName;
            string number = call.CIDNum;
            nameLabel.Text = string.IsNullOrEmpty(name) ? number ?? string.Empty : name;
            callNumLabel.Text = string.IsNullOrEmpty(name) ? string.Empty : number ?? string.Empty;
        }

        /// <summary>
        /// Takes the call off the display this control is in.
        /// </summary>
        public abstract void removeCall();

        /// <summary>
        /// Stops a button from taking the call off the display again (it was just removed).
        /// </summary>
        protected void resetClickEvent(ButtonX button)
        {
            if (button == button2)
            {
                button2.Click -= OnRemoveClick;
            }
        }

        private void OnRemoveClick(object sender, EventArgs e)
        {
            removeCall();
        }
    }
}
