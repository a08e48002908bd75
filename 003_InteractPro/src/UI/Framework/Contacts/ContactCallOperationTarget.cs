using System.Collections.Generic;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Phone;
using Fensatix.Interact.FrameworkInternal;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    /// <summary>
    /// An entity which supports call control operations (i.e. transfer, park, link, etc.)
    /// </summary>
    public interface ContactCallOperationTarget
    {
        ReadonlyContactPhoneNumberData DefaultNumber { get; }
        bool IsBluetoothCallAllowed { get; }
        bool IsIntercomAllowed { get; }
        bool SupportsVmXferCmd { get; }
        bool Parkable { get; }
        List<string> Numbers { get; }
        bool SystemParkable { get; }
        bool ParkableToSelf { get;  }
        bool AllowsTransfer(Call call);
        }
}
