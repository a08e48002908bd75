/*
 * A tile control for ExampleContactControlProxy_ForTestOnly that keeps a typed reference to its
 * proxy. It takes its dial number from that proxy's extension number. When the cached control is
 * reused for another proxy, it updates that reference.
 */
using System.Windows.Forms;
using Fensatix.Interact.Data.Contacts;
using DevComponents.DotNetBar;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    public sealed class SysExtContactControl : SystemContactControl
    {
        private ExampleContactControlProxy_ForTestOnly exampleContactControlProxyForTestOnly;

        public SysExtContactControl(ExampleContactControlProxy_ForTestOnly contactControlProxyForTestOnly) : base(contactControlProxyForTestOnly)
        {
            this.exampleContactControlProxyForTestOnly = contactControlProxyForTestOnly;
            // Runs after the typed proxy is stored, so the refresh can read it.
            RefreshContent();
        }

        public ExampleContactControlProxy_ForTestOnly ExampleContactControlProxyForTestOnly
        {
            get { return exampleContactControlProxyForTestOnly; }
            private set { exampleContactControlProxyForTestOnly = value; }
        }

        /// <summary>
        /// A new number object is built on each read, so it always follows the proxy's current
        /// extension.
        /// </summary>
        public override ReadonlyContactPhoneNumberData DialNumber => new SystemPhoneNumberData(ExampleContactControlProxyForTestOnly.Extension.Number);

        public override ContactControl Repurpose(ContactControlProxy contactControlProxy)
        {
            // The cast throws if the cache passes another proxy type, and the reference is updated
            // before the base class repurposes the control.
            ExampleContactControlProxyForTestOnly = (ExampleContactControlProxy_ForTestOnly)contactControlProxy;
            return base.Repurpose(contactControlProxy);
        }
    }
}
