/*
 * Contract for a WinForms control that hosts contact drop targets and, through
 * ContactCallOperationTarget, call-operation abilities. It receives drag enter, over and leave
 * calls and reports size changes.
 */
using System;
using System.Windows.Forms;
using Fensatix.Interact.UI.Framework.Contacts;

namespace Fensatix.Interact.UI.Framework
{
    public interface DropTargetContainer : ContactCallOperationTarget
    {
        Control DropTargetContainerControl { get; }
        void AddDropTargets(ContactDropTargets targets);
        void RemoveDropTargets(ContactDropTargets targets);
        void DoDragOver(DragEventArgs dragEventArgs);
        void DoDragEnter(DragEventArgs dragEventArgs);
        void DoDragLeave();
        event EventHandler SizeChanged;
    }
}
