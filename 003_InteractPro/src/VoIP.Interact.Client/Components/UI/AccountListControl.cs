/*
 * Lists source accounts as a stack of top-docked listing controls in an expandable settings
 * section. UpdateAccounts sorts on a pool thread, then reuses, creates or disposes listings so
 * that panelAccounts holds one per account with panelAccountsEnd at the last child index, and
 * resizes the section to fit. Listing clicks are re-raised as this control's events, each followed
 * by a paired event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Fensatix.Interact.Data.Contacts;

namespace Fensatix.Interact.UI
{
	public class AccountListControl : ExpandableSettingsSection
	{
		public event EventHandler<int> EditClicked;
		public event EventHandler<int> ShareFromClicked;
		public event EventHandler<int> AccountSelectionChanged;
		public event EventHandler<int> RefreshButtonClicked;

		private IContainer components = null;
		private Panel panelAccounts;
		private Panel panelAccountsEnd;

		public AccountListControl()  
		{
			InitializeComponent();
		}

		/// <summary>
		/// The flag's text, True or False, goes into the id, so local and foreign listings get
		/// separate ids.
		/// </summary>
		protected override string SectionId => string.Format( "AccountListControl_{0}", ForLocalAccounts );

		private bool forLocalAccounts;
		[Category( "Data" )]
		[Browsable( true )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Description( "Whether or not the listing is for local accounts" )]
		[EditorBrowsable( EditorBrowsableState.Always )]
		public bool ForLocalAccounts
		{
			get { return forLocalAccounts; }
			set { forLocalAccounts = value; }
		}

		/// <summary>
		/// Must be set before UpdateAccounts when ForLocalAccounts is true, because sorting asks it
		/// about each account; every new listing also gets it.
		/// </summary>
		ContactSourceAccountProvider accountProvider;
		public ContactSourceAccountProvider AccountProvider
		{
			private get { return accountProvider; }
			set { accountProvider = value; }
		}

		public void UpdateAccounts( List<ReadonlySourceAccountData> accounts )
		{
            // ToList forces the lazy sort here, so the caller's list and AccountProvider are read
            // on the pool thread.
            ThreadPool.QueueUserWorkItem( delegate
			{
				// Reversed because top-docked children with higher indices stack above lower ones,
				// so the first sorted account shows first.
				var sortedAccounts = ReverseAccounts( SortAccounts( accounts ) ).ToList();
                UIThread.Execute( delegate
				{
					panelAccounts.SuspendLayout();

					var accountCount = sortedAccounts.Count;
					// Keeps accountCount listings plus the end panel; with no accounts only the
					// end panel stays, so Controls[0] below exists.
					RemoveControlsFromIndex( accountCount );

					for( var i = 0; i < accountCount; i++ )
					{
						UpdateAccountAt( sortedAccounts[i], i );
					}

					UpdateAccountBorderStyle( false );

					panelAccounts.ResumeLayout( false );
                    // Controls[0] is the lowest docked child, so its Bottom gives the content
                    // height.
                    SetHeight( panelHeader.Height + panelAccounts.Controls[0].Bottom );
                } );
			} );
		}
        private void RemoveControlsFromIndex( int startIndex )
        {
            // Removal takes index 0, so the end panel stays last; for example, 4 listings plus the
            // end panel with 2 accounts leaves 3 controls.
            while( panelAccounts.Controls.Count > startIndex + 1 )
            {
                RemoveLastControl();
            }
        }
		private void RemoveLastControl()
		{
			var c = panelAccounts.Controls[0];
			panelAccounts.Controls.RemoveAt( 0 );
			c.Dispose();
		}

		private void UpdateAccountBorderStyle( bool anyAccountsListed )
		{
			if( panelAccounts.Controls.Count < 1 )
			{
				return;
			}

			var accountBox = panelAccounts.Controls[panelAccounts.Controls.Count - 1] as ForeignAccountListingControl;
			if( accountBox != null )
			{
				accountBox.ShowingEmptyAccount = anyAccountsListed;
			}
		}

		private void UpdateAccountAt( ReadonlySourceAccountData account, int index )
		{
			ForeignAccountListingControl accountBox = null;
			// Count - 1 excludes the end panel, so only an existing listing slot is reused.
			if( panelAccounts.Controls.Count - 1 > index )
			{
				accountBox = panelAccounts.Controls[index] as ForeignAccountListingControl;
			}
			if( accountBox == null )
			{
				UpdateAccountBorderStyle( true );
				accountBox = CreateAccountControl();
				accountBox.Dock = DockStyle.Top;
				panelAccounts.Controls.Add( accountBox );
				// Add appends last; moving the new listing to index keeps the end panel last.
				panelAccounts.Controls.SetChildIndex( accountBox, index );

				accountBox.EditClicked += accountBox_EditClicked;
				accountBox.ShareFromClicked += accountBox_ShareFromClicked;
			}

			accountBox.Account = account;
		}

		private IEnumerable<ReadonlySourceAccountData> ReverseAccounts( IEnumerable<ReadonlySourceAccountData> accounts )
		{
			return accounts.Reverse();
		}

		private IEnumerable<ReadonlySourceAccountData> SortAccounts( List<ReadonlySourceAccountData> accounts )
		{
			// Local listings put locally available defaults first; then false before true for
			// UseAsContactSource, then name and id.
			return accounts.OrderByDescending( showOnlyInUseAccounts )
				.ThenBy( a => a.UseAsContactSource )
				.ThenBy( a => a.SourceName )
				.ThenBy( a => a.Id );
		}
		private bool showOnlyInUseAccounts( ReadonlySourceAccountData account )
		{
			if( ForLocalAccounts )
			{
				if( AccountProvider.IsLocallyAvailableAccount( account ) )
				{
					return account.IsDefaultAccount;
				}
			}
			return false;
		}

		private ForeignAccountListingControl CreateAccountControl()
		{
		    var accountViewer =ForLocalAccounts?  new ForeignAccountListingControl():  new ForeignAccountListingControl();
            accountViewer.AccountProvider = AccountProvider;
			return accountViewer;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager( typeof( AccountListControl ) );
			panelAccounts = new Panel();
			panelAccountsEnd = new Panel();
			( (ISupportInitialize)pctTriangle ).BeginInit();
			panelHeader.SuspendLayout();
			panelContent.SuspendLayout();
			panelHeaderDock.SuspendLayout();
			panelAccounts.SuspendLayout();
			SuspendLayout();
			// 
			// pctTriangle
			// 
			pctTriangle.Image = (Image)resources.GetObject( "pctTriangle.Image" );
			// 
			// panelHeader
			// 
			panelHeader.Size = new Size( 300, 24 );
			// 
			// panelContent
			// 
			panelContent.Controls.Add( panelAccounts );
			panelContent.Padding = new Padding( 0, 0, 0, 0 );
			panelContent.Size = new Size( 300, 76 );
			// 
			// panelHeaderDock
			// 
			panelHeaderDock.Size = new Size( 300, 24 );
			panelHeaderDock.Controls.SetChildIndex( panelHeader, 0 );
			// 
			// panelAccounts
			// 
			panelAccounts.AutoSize = true;
			panelAccounts.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			panelAccounts.Controls.Add( panelAccountsEnd );
			panelAccounts.Dock = DockStyle.Top;
			panelAccounts.Location = new Point( 0, 0 );
			panelAccounts.Margin = new Padding( 0 );
			panelAccounts.Name = "panelAccounts";
			panelAccounts.Size = new Size( 300, 10 );
			panelAccounts.TabIndex = 0;
			// 
			// panelAccountsEnd
			// 
			panelAccountsEnd.Dock = DockStyle.Top;
			panelAccountsEnd.Location = new Point( 0, 0 );
			panelAccountsEnd.Name = "panelAccountsEnd";
			panelAccountsEnd.Size = new Size( 300, 10 );
			panelAccountsEnd.TabIndex = 0;
			// 
			// AccountListControl
			// 
			AutoScaleDimensions = new SizeF( 6F, 13F );
			AutoScaleMode = AutoScaleMode.Font;
			Name = "AccountListControl";
			Size = new Size( 300, 100 );
			BackColor = Color.White;
			Controls.SetChildIndex( panelHeaderDock, 0 );
			Controls.SetChildIndex( panelContent, 0 );
			( (ISupportInitialize)pctTriangle ).EndInit();
			panelHeader.ResumeLayout( false );
			panelHeader.PerformLayout();
			panelContent.ResumeLayout( false );
			panelHeaderDock.ResumeLayout( false );
			panelAccounts.ResumeLayout( false );
			ResumeLayout( false );
		}

		private void accountBox_EditClicked( object sender, int e )
		{
			EditClicked?.Invoke( sender, e );
			// The paired event uses this control as sender with the same id.
			AccountSelectionChanged?.Invoke( this, e );
		}

		private void accountBox_ShareFromClicked( object sender, int e )
		{
			ShareFromClicked?.Invoke( sender, e );
			RefreshButtonClicked?.Invoke( this, e );
		}
	}
}
