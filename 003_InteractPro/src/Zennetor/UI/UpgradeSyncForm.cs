/*
 * A modal prompt that asks whether to upgrade now or defer. PromptUser stores a fresh response
 * with a default answer and shows the form modally over the parent. It returns that same object
 * after a button click writes its choice and disposes the form. In the constructor,
 * InitializeComponent must run before InitializeStaticData, whose text, fonts and colors replace
 * the designer values.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Singletons;

namespace Fensatix.Interact.UI
{
    public partial class UpgradeSyncForm : BrandedForm
    {
        #region Fields

        /// <summary>
        /// Set only by PromptUser; both click handlers write through it, so they rely on the form
        /// being shown that way.
        /// </summary>
        private UpgradeResponse _response;
        #endregion

        #region Constructors
        public UpgradeSyncForm()
        {
            InitializeComponent();
            InitializeStaticData();
            AddHandlers();
        }
        #endregion

        #region Methods

        private void InitializeStaticData()
        {
            var font = FontHelper.Instance.GetFont((System.Drawing.FontStyle)EmbeddedBinaryReader.ReadInt32(408184), EmbeddedBinaryReader.ReadSingle(408188));
            labelX1.Font = font;
            labelX1.ForeColor = ForeColorHelper.White;
            BackColor = BackColorHelper.White;
            // The label text is a format string from QuickBase.Links with one looked-up argument.
            labelX1.Text = String.Format(QuickBase.Links[0], QuickBase.Get("ide7GsZFkAXoKtxN9i1"));
            cUpgradeNowButton.Text = QuickBase.Get("uJWrnVTV6WfTKUytyUl");
            cUpgradeDeferButton.Text = QuickBase.Get("W1mL4a3c6lffIA03TBx");
            Text = QuickBase.Get("xTqbrXOUmgM7HXFcM4f");
        }

        private void AddHandlers()
        {
            cUpgradeNowButton.Click += UpgradeNowButton_Click;
            cUpgradeDeferButton.Click += UpgradeDeferButton_Click;
        }

        /// <summary>
        /// Sealed, so the Text assignment made during construction can't reach an override in a
        /// derived class.
        /// </summary>
        public sealed override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        private void UpgradeNowButton_Click(object sender, EventArgs e)
        {
            _response.UpgradeNow = EmbeddedBinaryReader.ReadInt32(408192) != 0;
            // The choice is written before disposing, since disposing ends the modal ShowDialog
            // call in PromptUser.
            base.Dispose();
        }

        private void UpgradeDeferButton_Click(object sender, EventArgs e)
        {
            _response.UpgradeNow = EmbeddedBinaryReader.ReadInt32(408196) != 0;
            base.Dispose();
        }

        /// <summary>
        /// Upgrade/Sync Form
        /// </summary>
        /// <param name="parentForm">parent form handle</param>
        public UpgradeResponse PromptUser(Form parentForm)
        {
            var response = new UpgradeResponse();
            response.UpgradeNow = EmbeddedBinaryReader.ReadInt32(408200) != 0;
            _response = response;
            // If the dialog closes without a button click, the returned object keeps the default
            // set above.
            var result = ShowDialog(parentForm);
            return _response;
        }

        #endregion
        /// <summary>
        /// UpgradeResponse class to pass information between the Message Box and calling function.
        /// </summary>
        public class UpgradeResponse
        {
            #region Fields and Properties
            /// <summary>
            /// Plain mutable holder for the user's answer.
            /// </summary>
            private bool _upgradeNow;
            public UpgradeResponse() { }

            public bool UpgradeNow
            {
                get { return _upgradeNow; }
                set { _upgradeNow = value; }
            }
            #endregion
        }
    }
}
