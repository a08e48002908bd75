/*
 * A queue entry that adds a list of listed and waiting agents below the base entry's header. It
 * fills the list from the queue information passed at construction, then resizes itself on load to
 * fit the list.
 */
using System;
using Fensatix.Interact.Server;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace Fensatix.Interact.UI
{
  public class ACDQueueEntry : QueueEntry
  {
    private AgentList agentList;
    private System.Windows.Forms.Panel topRowSpacer;
  /// <summary>
  /// Queue Entry initializer
  /// </summary>
  public ACDQueueEntry(Server.QueueManagementInfo qInfo) 
    : base(qInfo)
  {
    InitializeComponent();
    HandleCallQueueManagementEvent(qInfo);
  }
/// <summary>
  /// Sizes the entry to fit the agent list
  /// </summary>
  protected override void OnLoad(EventArgs e)
  {
    base.OnLoad(e);

    agentList.UpdateHeight(e);
    // Set the height of the control
   Height = panelHeader.Bottom;
    // For example, a content top of 25 and a list height of 27 give a height of 53; the extra 1
    // keeps a pixel below the list.
    Height = panelContent.Top + agentList.Height + 1;
  }

  #region HandleCallQueueManagementEvent(Server.QueueManagementInfo epqi)
  private void HandleCallQueueManagementEvent(Server.QueueManagementInfo epqi)
  {
    // Show the listed and waiting agents
    this.agentList.UpdateAgents(epqi.ACD_AgentsListed, epqi.ACD_AgentsWaiting);
  }
  #endregion

  /// <summary>
  /// Both children dock to the top, and the later-added spacer docks first, so its 23 pixels sit
  /// above the agent list.
  /// </summary>
  private void InitializeComponent() {
      this.agentList = new Fensatix.Interact.UI.AgentList();
      this.topRowSpacer = new System.Windows.Forms.Panel();
      this.panelContent.SuspendLayout();
      this.SuspendLayout();
      // 
      // agentList
      // 
      this.agentList.Location = new System.Drawing.Point(3, 25);
      this.agentList.Size = new System.Drawing.Size(681, 27);
      this.agentList.Dock = System.Windows.Forms.DockStyle.Top;
      // 
      // topRowSpacer
      // 
      this.topRowSpacer.BackColor = System.Drawing.Color.Transparent;
      this.topRowSpacer.Location = new System.Drawing.Point(0, 0);
      this.topRowSpacer.Size = new System.Drawing.Size(687, 23);
      this.topRowSpacer.Dock = System.Windows.Forms.DockStyle.Top;
      // 
      // panelContent
      // 
      this.panelContent.Size = new System.Drawing.Size(687, 0);
      this.panelContent.Controls.Add(this.agentList);
      this.panelContent.Controls.Add(this.topRowSpacer);
      this.panelContent.ResumeLayout(false);
      this.panelContent.PerformLayout();
      this.ResumeLayout(false);
  }
}
}
