/*
 * Builds a three-item context menu that relays every item click as QueueInfoChanged. The event
 * carries the clicked MenuItem as sender and whatever queue info SetQueueInfo last stored.
 */
using System;
using System.Windows.Forms;
using Fensatix.Interact.Server;

namespace Singletons
{
    internal class QueueContextMenu : ContextMenu
    {
        public const string AnswerQueueKey = "answerQueue";
        public const string SilenceCommandName = "SilenceCommand";
        public const string DismissCommandName = "DismissCommand";
        private MenuItem answerMenuItem;
        private MenuItem silenceMenuItem;
        private MenuItem dismissMenuItem;
        private QueueManagementInfo queueInfo;
        private readonly object syncLock = new object();
        public QueueContextMenu()
        {
            // InitializeComponent must run first, because it creates the items that ApplyCaptions
            // sets text on and fills MenuItems, which the loop below would otherwise find empty.
            InitializeComponent();
            ApplyCaptions();
            foreach (MenuItem menuItem in MenuItems)
            {
                menuItem.Click += new EventHandler(OnMenuItemClick);
            }
        }

        public event EventHandler<QueueManagementInfo> QueueInfoChanged;

        private void OnMenuItemClick(object sender, EventArgs e)
        {
            var handler = QueueInfoChanged;
            if (handler == null)
            {
                return;
            }

            // queueInfo is null until SetQueueInfo is called, and handlers receive the value
            // stored at click time rather than at menu creation.
            handler(sender, queueInfo);
        }

        private void InitializeComponent()
        {
            answerMenuItem =
                new MenuItem
                {
                    Index = EmbeddedBinaryReader.ReadInt32(392016),
                    Name = EmbeddedStringTable.ReadString(1362531),
                    Tag = EmbeddedStringTable.ReadString(1362531),
                    Visible = EmbeddedBinaryReader.ReadInt32(392020) != 0
                };
            silenceMenuItem =
                new MenuItem
                {
                    Index = EmbeddedBinaryReader.ReadInt32(392024),
                    Name = EmbeddedStringTable.ReadString(1362554),
                    Tag = EmbeddedStringTable.ReadString(1362577),
                    Visible = EmbeddedBinaryReader.ReadInt32(392028) != 0
                };
            dismissMenuItem =
                new MenuItem
                {
                    Index = EmbeddedBinaryReader.ReadInt32(392032),
                    Name = EmbeddedStringTable.ReadString(1362606),
                    Tag = EmbeddedStringTable.ReadString(1362629),
                    Visible = EmbeddedBinaryReader.ReadInt32(392036) != 0
                };
            MenuItems.AddRange(
                new[]
                {
                    answerMenuItem,
                    silenceMenuItem,
                    dismissMenuItem
                });
        }

        private void ApplyCaptions()
        {
            answerMenuItem.Text = Sentinel77.c6f729e9985d9d9ea1be576161f28a9db();
            silenceMenuItem.Text = Marker049.c6f729e9985d9d9ea1be576161f28a9db();
            dismissMenuItem.Text = SingletonHolder0694.c6f729e9985d9d9ea1be576161f28a9db();
        }

        public void SetQueueInfo(QueueManagementInfo info)
        {
            queueInfo = info;
        }
    }
}
