namespace Fensatix.Interact.UI
{
	public partial class CallHistoryBar
	{
		#region Designer GeneratedCode

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void DesignerInit()
		{
			ctrlChangeSearch = new Singletons.SearchBar();
			CallHistoryCtrl = new HistoryDisplayMgr();
			panelButtonPane = new System.Windows.Forms.Panel();
			panelCallHistoryCtrl_back = new System.Windows.Forms.Panel();
			panelMainArea = new System.Windows.Forms.Panel();
			panelLowestArea = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			panelDockContainer.SuspendLayout();
			//
			// panelLowestArea
			//
			panelLowestArea.Dock = System.Windows.Forms.DockStyle.Bottom;
			panelLowestArea.Height = 8;
			//
			// ctrlChangeSearch
			//
			ctrlChangeSearch.Dock = System.Windows.Forms.DockStyle.Bottom;
			//
			// CallHistoryCtrl
			//
			CallHistoryCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			//
			// panelCallHistoryCtrl_back
			//
			panelCallHistoryCtrl_back.Dock = System.Windows.Forms.DockStyle.Fill;
			panelCallHistoryCtrl_back.Controls.Add(this.panelMainArea);
			panelCallHistoryCtrl_back.Controls.Add(panelLowestArea);
			panelCallHistoryCtrl_back.Controls.Add(this.ctrlChangeSearch);
			//
			// panelButtonPane
			//
			this.panelButtonPane.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelButtonPane.Size = new System.Drawing.Size(0, 0);
			this.panelButtonPane.BackColor = System.Drawing.Color.Transparent;
			//
			// panelMainArea
			//
			panelMainArea.Controls.Add(this.CallHistoryCtrl);
			panelMainArea.Controls.Add(this.panelButtonPane);
			panelMainArea.Dock = System.Windows.Forms.DockStyle.Fill;
			//
			// panelDockContainer
			// 
			panelDockContainer.Controls.Add(panelCallHistoryCtrl_back);
			panelDockContainer.Location = new System.Drawing.Point(3, 26);
			panelDockContainer.Name = "panelDockContainer";
			panelDockContainer.Size = new System.Drawing.Size(267, 456);
			//
			// panelDockContainerItem 
			// 
			this.panelDockContainerItem.Name = "panelDockContainerItem";
			this.panelDockContainerItem.Text = "&Call Log";
			this.panelDockContainerItem.MinimumSize = new System.Drawing.Size(CallHistoryBar.MINIMUM_HEIGHT, CallHistoryBar.MINIMUM_HEIGHT);
			//
			// CallHistoryBar
			// 
			this.AccessibleDescription = "Displays the phone's Call Log";
			this.AccessibleName = "Call Log";
			this.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
			this.AutoCreateCaptionMenu = false;
			this.CanCustomize = false;
			this.CanDockBottom = true;
			this.CanDockDocument = true;
			this.CanDockLeft = true;
			this.CanDockRight = true;
			this.CanDockTab = false;
			this.CanDockTop = true;
			this.CanHide = true;
			this.Location = new System.Drawing.Point(4, 21);
			this.Name = "CallHistoryBar";
			this.SelectedDockTab = 0;
			this.Size = this.InitialSize;
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			panelDockContainer.ResumeLayout(false);

		}
		private Singletons.SearchBar ctrlChangeSearch;
		private Fensatix.Interact.UI.HistoryDisplayMgr CallHistoryCtrl;
		private System.Windows.Forms.Panel panelButtonPane;
		private System.Windows.Forms.Panel panelCallHistoryCtrl_back;
		private System.Windows.Forms.Panel panelMainArea;
		private System.Windows.Forms.Panel panelLowestArea;
		#endregion
	}
}
