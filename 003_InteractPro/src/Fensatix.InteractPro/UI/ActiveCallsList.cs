#region using directives

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FensatixHttpAccess;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.XhtmlParser;
using Fensatix.Interact.Notifications;
using Fensatix.Interact.Properties;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Utility;
using DevComponents.DotNetBar;

using string_ui = Fensatix.Interact.Properties.Resources.UserDisplay;

#endregion

namespace Fensatix.Interact.UI
{
    public class ActiveCallsList : FensatixList
    {
        #region Public events

        public event EventHandler<int> EntryCountChanged;
        
        #endregion

        #region Public properties

        /// <summary>
        /// Overriding base height for this control.  Items will
        /// be added to the control, causing it to grow within the 
        /// flowLayoutPanel. 
        /// </summary>
        public new int Height
        {
            get { return base.Height; }
            private set
            {
                if ( base.Height != value )
                {
                    base.Height = value;
                    Parent.Height = Height;
                    OnSizeChanged( EventArgs.Empty );
                }
            }
        }

        #endregion Public properties

        #region Private vars

        /// <summary>
        /// Holder class for active calls, as represented
        /// by BLF nodes.
        /// </summary>
        public class ActiveCall
        {
            private BLFCallNode.CallState m_serverState;

            private bool m_externalBit;

            /// <summary>
            /// Server-assigned ID of the call.
            /// </summary>
            private readonly uint m_id;

            private DateTime m_myServerTime;

            /// <summary>
            /// Constructs a new call holder from the server's call node.
            /// </summary>
            /// <param name="call">The call node.</param>
            /// <param name="item">The associated display item, if any.</param>
            internal ActiveCall( IBLFCallNode call, ListViewItem item = null )
            {
                m_id = Convert.ToUInt32( call.CallKey );
                State = call.State;
                IsExternal = call.IsExternalCall;
                OrigCidNum = call.SrcCIDNum;
                OrigCidName = call.SrcCIDName;
                DstCidNum = call.DstCIDNum;
                DstCidName = call.DstCIDName;
                m_myServerTime = call.StartTime;
                DisplayItem = item;
                LastUpdate = DateTime.UtcNow;
            }

            /// <summary>
            /// Original calling party.
            /// </summary>
            private string m_origCidName;

            /// <summary>
            /// Original calling party.
            /// </summary>
            /// <value>The name of the orig cid.</value>
            public string OrigCidName
            {
                get { return m_origCidName; }
                private set { m_origCidName = value; }
            }

            private string m_origCidNum;

            /// <summary>
            /// Original calling party.
            /// </summary>
            /// <value>The orig cid num.</value>
            internal string OrigCidNum
            {
                get { return m_origCidNum; }
                private set { m_origCidNum = value; }
            }

            private string m_destCidName;

            /// <summary>
            /// Destination party.
            /// </summary>
            /// <value>The name of the dest cid.</value>
            internal string DstCidName
            {
                get { return m_destCidName; }
                private set { m_destCidName = value; }
            }

            private string m_destCidNum;

            /// <summary>
            /// Destination party.
            /// </summary>
            /// <value>The dest cid num.</value>
            internal string DstCidNum
            {
                get { return m_destCidNum; }
                private set { m_destCidNum = value; }
            }

            /// <summary>
            /// Id for the call as broadcast by the server.
            /// </summary>
            public uint Id
            {
                get { return m_id; }
            }

            /// <summary>
            /// Time elapsed since the call's server time.
            /// </summary>
            internal TimeSpan Duration
            {
                get { return DateTime.UtcNow.Subtract( m_myServerTime ); }
            }

            /// <summary>
            /// Orig calling party, formatted for display.
            /// </summary>
            internal string OrigCid
            {
                get { return FormatCidString( OrigCidNum, OrigCidName ); }
            }

            /// <summary>
            /// Destination party, formatted for display.
            /// </summary>
            internal string DstCid
            {
                get { return FormatCidString( DstCidNum, DstCidName ); }
            }

            /// <summary>
            /// Associated ListViewItem for display.
            /// </summary>
            internal ListViewItem DisplayItem { get; set; }

            /// <summary>
            /// Time of the last update from the server.
            /// </summary>
            internal DateTime LastUpdate { get; private set; }

            /// <summary>
            /// Determines if the specified call is different from the current call in some way.
            /// </summary>
            /// <param name="call">The call with which to compare.</param>
            /// <returns>True if there are visible changes.</returns>
            internal bool ApplyNodeUpdate( IBLFCallNode call )
            {
                var retVal = false;

                if ( State != call.State )
                {
                    State = call.State;
                    retVal = true;
                }

                if ( m_externalBit != call.IsExternalCall )
                {
                    m_externalBit = call.IsExternalCall;
                    retVal = true;
                }

                if ( OrigCidNum != call.SrcCIDNum )
                {
                    OrigCidNum = call.SrcCIDNum;
                    retVal = true;
                }

                if ( OrigCidName != call.SrcCIDName )
                {
                    OrigCidName = call.SrcCIDName;
                    retVal = true;
                }

                if ( DstCidNum != call.DstCIDNum )
                {
                    DstCidNum = call.DstCIDNum;
                    retVal = true;
                }

                if ( DstCidName != call.DstCIDName )
                {
                    DstCidName = call.DstCIDName;
                    retVal = true;
                }

                if ( m_myServerTime != call.StartTime )
                {
                    m_myServerTime = call.StartTime;
                    retVal = true;
                }

                LastUpdate = DateTime.UtcNow;

                return retVal;
            }

            /// <summary>
            /// The time the call started.
            /// </summary>
            internal string StartTimeText
            {
                get
                {
                    var origTime = m_myServerTime.ToLocalTime();

                    return origTime.ToString( "h:mm tt" );
                }
            }

            /// <summary>
            /// State of the call, as indicated by the server.
            /// </summary>
            private BLFCallNode.CallState State
            {
                get { return m_serverState; }
                set { m_serverState = value; }
            }

            /// <summary>
            /// Whether this call involves an external party.
            /// </summary>
            private bool IsExternal
            {
                get { return m_externalBit; }
                set { m_externalBit = value; }
            }

            private string FormatCidString( string num, string name )
            {
                var outStr = String.Empty;

                if ( !Settings.Default.PrivacyModeEnabled )
                {
                    outStr = num;

                    if ( !String.IsNullOrEmpty( name ) )
                    {
                        outStr = outStr + @" <" + name + @">";
                    }
                }

                return outStr;
            }
        }

        private const int s_itemHeight = 300;

        /// <summary>
        /// The parent entry.
        /// </summary>
        private readonly ActiveCallsEntry m_parentEntry;

        /// <summary>
        /// Currently active calls.
        /// </summary>
        protected readonly ConcurrentDictionary<uint, ActiveCall> ActiveCalls;

        /// <summary>
        /// Tick counter started.
        /// </summary>
        private bool m_tickStarted;

        #endregion

        #region Construction / Initialization

        /// <summary>
        /// Constructs a new active calls list.
        /// </summary>
        /// <param name="entry"></param>
        public ActiveCallsList( ActiveCallsEntry entry )
        {
            InitializeComponent();

            m_parentEntry = entry;

            ActiveCalls = new ConcurrentDictionary<uint, ActiveCall>();

            SetCheckBoxHeaderText();
            AddEventHandlers();

            Sort();
        }

        private ActiveCallsEntry ActiveEntry
        {
            get { return m_parentEntry; }
        }

        #endregion

        #region Public methods        

        /// <summary>
        /// Clears the current set of calls.
        /// </summary>
        internal void ResetCalls()
        {
            StopTimer();

            try
            {
                Trace.Info( Trace.Instance, @"Clearing calls..." );

                foreach ( var entry in ActiveCalls.Values )
                {
                    entry.DisplayItem = null;
                }

                ActiveCalls.Clear();

                Trace.Info( Trace.Instance, @"...completed." );
            }
            catch ( Exception stackTrace )
            {
                Trace.Instance.DumpException( stackTrace );
            }

            ClearDisplayItems();
        }

        /// <summary>
        /// Safely clears the display items list.
        /// </summary>
        private void ClearDisplayItems()
        {
            RunInvokeAction( ClearListItems );
        }

        /// <summary>
        /// Safely performs the provided action.
        /// </summary>
        /// <param name="action">The actionto perform.</param>
        private void RunInvokeAction( Action action )
        {
            try
            {
                this.InvokeIfRequired( action );
            }
            catch ( Exception stackTrace )
            {
                Trace.Instance.DumpException( stackTrace );
            }
        }

        /// <summary>
        /// Sizes the last column to fill the remaining width.
        /// </summary>
        internal override void ResizeLastColumn()
        {
            if ( Columns.Count > 0 )
            {
                Columns[Columns.Count - 1].Width = -2;
            }
        }

        /// <summary>
        /// Handles window messages, swallowing background erase requests.
        /// </summary>
        /// <param name="m">The window message.</param>
        protected override void WndProc( ref Message m )
        {
            if ( m.Msg == 0x14 )
            {
                m.Result = (IntPtr) 1;
                return;
            }

            SafeWndProc( ref m );
        }

        /// <summary>
        /// Passes the message to the base handler, logging any failure.
        /// </summary>
        /// <param name="m">The window message.</param>
        private void SafeWndProc( ref Message m )
        {
            try
            {
                base.WndProc( ref m );
            }
            catch ( Exception stackTrace )
            {
                Trace.Instance.DumpException( stackTrace );
            }
        }

        /// <summary>
        /// Adds event handlers.
        /// </summary>
        private void AddEventHandlers()
        {
            ColumnWidthChanged += ColumnWidthChangedEvent;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Sets the header text for each column.
        /// </summary>
        private void SetCheckBoxHeaderText()
        {
            column_Time.Text = string_ui.col_time;
            column_OriginalCaller.Text = string_ui.col_caller;
            column_Destination.Text = string_ui.col_destination;
            column_CallDuration.Text = string_ui.col_duration;
        }

        /// <summary>
        /// Starts updating the entries.
        /// </summary>
        protected virtual void StartTimer()
        {
            if ( m_tickStarted )
                return;

            GlobalOneSecondCounter.Instance.Tick += GlobalInstanceOneSecondTick;
            m_tickStarted = true;
        }

        /// <summary>
        /// Handles inbound one-second timer events.
        /// </summary>
        /// <param name="sender">Normally unused.</param>
        /// <param name="e">Normally unused.</param>
        private void GlobalInstanceOneSecondTick( object sender, EventArgs e )
        {
            PerformTimedTasks();
        }

        /// <summary>
        /// Stops updating the entries.
        /// </summary>
        private void StopTimer()
        {
            if ( !m_tickStarted )
                return;

            GlobalOneSecondCounter.Instance.Tick -= GlobalInstanceOneSecondTick;
            m_tickStarted = false;
        }

        /// <summary>
        /// Performs the once-per-second periodic updates.
        /// </summary>
        protected void PerformTimedTasks()
        {
            try
            {
                ForceListRebuild();
                PurgeExpiredEntries();
                RefreshTimeStamps();
            }
            catch ( Exception stackTrace )
            {
                Trace.Instance.DumpException( stackTrace );
            }
        }

        /// <summary>
        /// Clears the lists and repopulates it with any entries.
        /// </summary>
        private void ForceListRebuild()
        {
            RunInvokeAction( _ForceListRebuild );
        }

        /// <summary>
        /// Purges expired entries.
        /// </summary>
        private void PurgeExpiredEntries()
        {
            foreach ( var call in from c in ActiveCalls.Values
                where CallIsDead( c )
                select c )
            {
                Trace.Info( Trace.Instance,
                    String.Format( @"Removing stale call {0} after {1} minutes.", call.Id, 5 ) );

                RemoveEntry( call.Id );
            }
        }

        /// <summary>
        /// Refreshes the time stamps on all entries.
        /// </summary>
        private void RefreshTimeStamps()
        {
            RunInvokeAction( _RefreshTimeStamps );
        }

        /// <summary>
        /// Refreshes the timestamp on the specified call.
        /// </summary>
        /// <param name="call">The call to refresh.</param>
        private static void RefreshTimeStamp( ActiveCall call )
        {
            try
            {
                var item = ( call ).DisplayItem;

                if ( item != null )
                {
                    item.SubItems[3].Text = call.Duration.ToString();
                }
            }
            catch ( Exception stackTrace )
            {
                Trace.Instance.DumpException( stackTrace );
            }
        }

        /// <summary>
        /// Determines if a call is stale.
        /// </summary>
        /// <param name="call">The call.</param>
        /// <returns>True if the call is stale.</returns>
        protected virtual bool CallIsDead( ActiveCall call )
        {
            var utcNow = DateTime.UtcNow;

            return utcNow.Subtract( call.LastUpdate ).TotalSeconds > 300;
        }

        /// <summary>
        /// Event handler for the customized column width changed event.  Sets the expanded
        /// column to expand to the available window size.
        /// </summary>
        /// <param name="sender">Normally unused.</param>
        /// <param name="e">Normally unused.</param>
        private void ColumnWidthChangedEvent( object sender, ColumnWidthChangedEventArgs e )
        {
            if ( e.ColumnIndex < Columns.Count - 1 )
            {
                ResizeLastColumn();
            }
        }

        /// <summary>
        /// Adds or updates a call to the active calls display list.  Queues the
        /// operation to run in the background.
        /// </summary>
        /// <param name="e">Server-provided event arguments which describe
        /// all current calls.</param>
        public virtual void CallUpdate( CallEventArgs e )
        {
            ThreadPool.QueueUserWorkItem( obj =>
                DoCallUpdate( e ) );
        }


        /// <summary>
        /// Updates the overall state of active calls in the system.
        /// </summary>
        /// <param name="e">Updated call state from the server.</param>
        protected void DoCallUpdate( CallEventArgs e )
        {
            foreach ( var call in e.Calls )
            {
                switch ( call.State )
                {
                    case BLFCallNode.CallState.FAILED:
                    case BLFCallNode.CallState.DISCONNECTED:
                        RemoveCall( call );
                        break;
                    case BLFCallNode.CallState.CONNECTED:
                    case BLFCallNode.CallState.DIALING:
                    case BLFCallNode.CallState.RINGING:
                    case BLFCallNode.CallState.TRANSFERRING:
                    case BLFCallNode.CallState.HOLDING:
                        AddOrUpdateCall( call );
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Removes a call from the active calls list.
        /// </summary>
        /// <param name="call">The call to remove.</param>
        private void RemoveCall( IBLFCallNode call )
        {
            try
            {
                RemoveEntry( Convert.ToUInt32( call.CallKey ) );
            }
            catch ( Exception e )
            {
                var trace = Trace.Instance;
                Trace.Warn( trace, @"Invalid BLF Call Key." );
                trace.DumpException( e );
            }
        }

        /// <summary>
        /// Adds or updates a call to the ActiveCalls list.
        /// </summary>
        /// <param name="call">The call.</param>
        private void AddOrUpdateCall( IBLFCallNode call )
        {
            ActiveCalls.AddOrUpdate( Convert.ToUInt32( call.CallKey ),
                key => NewCallEntry( call ),
                ( key, existing ) =>
                    UpdateCallEntry( existing, call ) );
        }

        /// <summary>
        /// Constructs a new call entry.
        /// </summary>
        /// <param name="call">The call's information.</param>
        /// <returns>A new call entry.</returns>
        private ActiveCall NewCallEntry( IBLFCallNode call )
        {
            var entry = new ActiveCall( call );

            var trace = Trace.Instance;
            Trace.Info( trace, String.Format( @"New call entry {0}, original cid = {1} <{2}>, destination = {3} <{4}>.",
                Convert.ToUInt32( call.CallKey ),
                SafeId( entry.OrigCidNum ),
                entry.OrigCidName,
                SafeId( entry.DstCidNum ),
                entry.DstCidName ) );

            try
            {
                CreateListEntry( entry );
            }
            catch ( Exception stackTrace )
            {
                Trace.Instance.DumpException( stackTrace );
            }

            if ( !ActiveCalls.Any() )
            {
                StartTimer();
            }

            return entry;
        }

        /// <summary>
        /// Returns the first three characters of the supplied ID.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The call id.</returns>
        private static string SafeId( string id )
        {
            if ( String.IsNullOrEmpty( id ) )
            {
                return string.Empty;
            }

            return id.Substring( 0, Math.Min( id.Length, 3 ) );
        }

        /// <summary>
        /// Creates an item in the list view to display the supplied call.
        /// </summary>
        /// <param name="call">The call.</param>
        private void CreateListEntry( ActiveCall call )
        {
            RunInvokeAction( () =>
            {
                var columns = new string[4];
                columns[0] = call.StartTimeText;
                columns[3] = call.Duration.ToString();
                columns[1] = call.OrigCid;
                columns[2] = call.DstCid;

                var item = new ListViewItem( columns );

                call.DisplayItem = item;
                AddDisplayItem( item );
                SetListHeight();
            } );
        }

        /// <summary>
        /// Adds the display item to the item list.
        /// </summary>
        /// <param name="item">The item.</param>
        private void AddDisplayItem( ListViewItem item )
        {
            try
            {
                var addedItem = Items.Add( item );

                var temp = EntryCountChanged;
                if ( null != temp )
                {
                    temp( this, Items.Count );
                }
            }
            catch ( Exception stackTrace )
            {
                var trace = Trace.Instance;
                Trace.Warn( trace, @"Unable to add the call to the list." );
                trace.DumpException( stackTrace );
            }
        }

        /// <summary>
        /// Sets the height of the list view depending on the number of entries.
        /// </summary>
        protected virtual void SetListHeight()
        {
            Height = Items.Count > 0 ? Items[Items.Count - 1].Bounds.Bottom : 20;
        }

        /// <summary>
        /// Updates the provided entry using the provided call information.
        /// </summary>
        /// <param name="call">The call.</param>
        /// <param name="newCall">The new call data.</param>
        private ActiveCall UpdateCallEntry( ActiveCall call, IBLFCallNode newCall )
        {
            try
            {
                if ( !call.ApplyNodeUpdate( newCall ) )
                {
                    return call;
                }

                Trace.Info( Trace.Instance,
                    String.Format( @"Updated call entry {0} original cid = {1} <{2}>, destination = {3} <{4}>.",
                        Convert.ToUInt32( newCall.CallKey ),
                        SafeId( call.OrigCidNum ),
                        call.OrigCidName,
                        SafeId( call.DstCidNum ),
                        call.DstCidName ) );

                RedrawCallEntry( call );
            }
            catch ( Exception e )
            {
                Trace.Instance.DumpException( e );
            }

            return call;
        }

        /// <summary>
        /// Redraws the provided call entry to the list.
        /// </summary>
        /// <param name="call">The call to redraw</param>
        private void RedrawCallEntry( ActiveCall call )
        {
            RunInvokeAction( () =>
            {
                var item = call.DisplayItem;
                var index = Items.IndexOf( item );

                if ( index == -1 )
                {
                    Trace.Warn( Trace.Instance,
                        @"Shouldn't be able to fetch an index of -1 from the Items list: {0}" +
                        call.OrigCidName );

                    return;
                }

                item.SubItems[0].Text = call.StartTimeText;
                item.SubItems[3].Text = call.Duration.ToString();
                item.SubItems[1].Text = call.OrigCid;
                item.SubItems[2].Text = call.DstCid;

                Items[index] = item;
            } );
        }

        /// <summary>
        /// Removes the entry with the specified ID.
        /// </summary>
        /// <param name="id">The id of the call entry.</param>
        private void RemoveEntry( uint id )
        {
            try
            {
                ActiveCall item;

                if ( !ActiveCalls.TryRemove( id, out item ) )
                {
                    return;
                }

                Trace.Info( Trace.Instance,
                    String.Format( @"Removing call entry {0} original cid = {1} <{2}>, destination = {3} <{4}>.",
                        id,
                        SafeId( item.OrigCidNum ),
                        item.OrigCidName,
                        SafeId( item.DstCidNum ),
                        item.DstCidName ) );

                PurgeEntry( item );
            }
            catch ( Exception stackTrace )
            {
                Trace.Instance.DumpException( stackTrace );
            }
            finally
            {
                if ( !ActiveCalls.Any() )
                {
                    StopTimer();
                }
            }
        }

        /// <summary>
        /// Purges the provided entry from the list.
        /// </summary>
        /// <param name="call">The call to purge.</param>
        private void PurgeEntry( ActiveCall call )
        {
            RunInvokeAction( () =>
            {
                var item = call.DisplayItem;
                var index = Items.IndexOf( item );

                if ( index >= 0 )
                {
                    Items.RemoveAt( index );

                    var eventHandler = EntryCountChanged;

                    if ( null != eventHandler )
                    {
                        eventHandler( this, Items.Count );
                    }
                }

                SetListHeight();
            } );
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if ( components != null )
                {
                    StopTimer();
                    components.Dispose();
                }
            }

            base.Dispose( disposing );
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        private ColumnHeader column_Time;
        private ColumnHeader column_CallDuration;
        private ColumnHeader column_OriginalCaller;
        private ColumnHeader column_Destination;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.column_Time = new System.Windows.Forms.ColumnHeader();
            this.column_OriginalCaller = new System.Windows.Forms.ColumnHeader();
            this.column_Destination = new System.Windows.Forms.ColumnHeader();
            this.column_CallDuration = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // column_Time
            // 
            this.column_Time.Text = "Time";
            this.column_Time.Width = 164;
            this.column_Time.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // column_OriginalCaller
            // 
            this.column_OriginalCaller.Text = "Original Caller";
            this.column_OriginalCaller.Width = 250;
            this.column_OriginalCaller.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // column_Destination
            // 
            this.column_Destination.Text = "Destination";
            this.column_Destination.Width = 250;
            // 
            // column_CallDuration
            // 
            this.column_CallDuration.Text = "Duration";
            this.column_CallDuration.Width = 167;
            // 
            // ActiveCallsList
            // 
            this.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.Scrollable = false;
            this.Border.Class = "ListViewBorder";
            this.Border.CornerType = DevComponents.DotNetBar.eCornerType.Rectangular;
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.column_Time,
            this.column_OriginalCaller,
            this.column_Destination,
            this.column_CallDuration});
            this.Location = new System.Drawing.Point(5, 5);
            this.Name = "ActiveCallsList";
            this.Size = new System.Drawing.Size(1007, 500);
            this.UseCompatibleStateImageBehavior = false;
            this.View = System.Windows.Forms.View.Details;
            this.ResumeLayout(false);

        }

        #endregion

        private void ClearListItems()
        {
            Items.Clear();
            var eventHandler = EntryCountChanged;

            if ( null != eventHandler )
            {
                eventHandler( this, Items.Count );
            }

            SetListHeight();
        }

        /// <summary>
        /// Unprotected version of ForceListRebuild; checks for empty entries, for example.
        /// </summary>
        private void _ForceListRebuild()
        {
            foreach ( var call in ActiveCalls.Values )
            {
                if ( Items.IndexOf( call.DisplayItem ) < 0 )
                {
                    Trace.Warn( Trace.Instance, @"**** ERROR: An active call was not displayed: " + call.OrigCidName );

                    ActiveCall ignore;

                    ActiveCalls.TryRemove( call.Id, out ignore );
                }
            }

            var changed = false;

            for ( var i = Items.Count - 1; i >= 0; i -= 1 )
            {
                var displayItem = Items[i];

                if ( ActiveCalls.Values.All( c => c.DisplayItem != displayItem ) )
                {
                    Trace.Warn( Trace.Instance, String.Format( @"Removing orphaned entry {0}.", i ) );
                    Items.RemoveAt( i );
                    changed = true;
                }

                if ( changed )
                {
                    SetListHeight();
                }
            }

            if ( changed && null != EntryCountChanged )
            {
                EntryCountChanged( this, Items.Count );
            }
        }

        /// <summary>
        /// Unprotected version of RefreshTimeStamps.
        /// </summary>
        private void _RefreshTimeStamps()
        {
            foreach ( var pair in ActiveCalls )
            {
                RefreshTimeStamp( pair.Value );
            }
        }
    }
}
