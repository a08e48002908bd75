/*
 * Shows a call as a fixed 300x75 entry drawn by a LiteCallEntryControl. OnCallEntryUpdated runs
 * whenever the call raises CallUpdate or CallStateUpdate.
 */
using System.Windows.Forms;
using DevComponents.DotNetBar;

using Fensatix.Interact.Phone;


namespace Fensatix.Interact.UI
{
    public class LiteCallEntry : CallEntry
    {
        private const int CALL_PANEL_HEIGHT = 75;
        private const int CALL_PANEL_WIDTH = 300;

        public LiteCallEntry(Call call)
            : base(call, CALL_PANEL_WIDTH, CALL_PANEL_HEIGHT)
        {
            // Both events share one handler. DisposeItemInternal removes them again.
            call.CallUpdate += new CallUpdateHandler(OnCallEntryUpdated);
            call.CallStateUpdate += new CallUpdateHandler(OnCallEntryUpdated);
        }

        protected override CallEntryControl CreateNewCallEntryControl()
        {
            return new LiteCallEntryControl(this);
        }

        protected override void DisposeItemInternal()
        {
            // Removing with a new delegate works because delegates compare equal by target and
            // method.
            Call.CallUpdate -= new CallUpdateHandler(OnCallEntryUpdated);
            Call.CallStateUpdate -= new CallUpdateHandler(OnCallEntryUpdated);
            base.DisposeItemInternal();
        }

    }
}
