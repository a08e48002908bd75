/*
 * Contract that returns drop target containers and updates their list.
 */
using System.Collections.Generic;

namespace Fensatix.Interact.UI.Framework
{
  public interface DropTargetContainerListManager
  {
    IEnumerable<DropTargetContainer> GetDropTargetContainers();
    void UpdateList();
  }
}
