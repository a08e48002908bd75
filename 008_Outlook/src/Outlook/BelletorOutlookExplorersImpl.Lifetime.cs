using m = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    public partial class BelletorOutlookExplorersImpl
    {
        internal BelletorOutlookExplorersImpl(m.Explorers explorers)
        {
            _explorers = new BelletorOutlook<m.Explorers>(explorers);
            explorers.NewExplorer += OnNewExplorer;
        }

        public void Dispose()
        {
            try
            {
                if (!_explorers.Disposed)
                {
                    _explorers.Object.NewExplorer -= OnNewExplorer;
                }
                _explorers.Dispose();
            }
            catch (System.Runtime.InteropServices.COMException) { }
        }
    }
}
