using System.Collections.Generic;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.UI
{
    // Centralized delegates for common base event handlers / datatypes to avoid circular references
    public delegate void DisplayFilterEventHandler(object sender, IReadOnlyDictionary<DisplayFilterType, bool> filters);
}
