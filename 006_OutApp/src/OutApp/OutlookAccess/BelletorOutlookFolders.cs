using System;
using System.Collections.Generic;

namespace OutlookAccess {
  public interface BelletorOutlookFolders : IDisposable, IEnumerable<BelletorOutlookFolder>, System.Collections.IEnumerable {
  }
}
