using m = Microsoft.Office.Interop.Outlook;

namespace OutlookAccess
{
    internal partial class BelletorOutlookExplorerImpl
    {
        internal BelletorOutlookExplorerImpl(m.Explorer explorer)
        {
            _explorer = new BelletorOutlook<m.Explorer>(explorer);
            ((m.ExplorerEvents_10_Event)explorer).Close += OnClose;
            ((m.ExplorerEvents_10_Event)explorer).SelectionChange += OnSelectionChange;
        }

        public void Dispose()
        {
            try
            {
                if (!_explorer.Disposed)
                {
                    ((m.ExplorerEvents_10_Event)_explorer.Object).Close -= OnClose;
                    ((m.ExplorerEvents_10_Event)_explorer.Object).SelectionChange -= OnSelectionChange;
                }
                _explorer.Dispose();
            }
            catch (System.Runtime.InteropServices.COMException) { }
        }
    }
}
