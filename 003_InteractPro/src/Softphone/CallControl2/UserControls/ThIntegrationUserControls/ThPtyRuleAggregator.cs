/*
 * Shows a third-party configuration's commands as a vertical stack of ThPtyRule controls and keeps
 * the controls and the command list in step. SetControlsFromConfigurationElement removes rules
 * whose Id matches no command, creates rules for commands that lack one, then sorts and stacks
 * them by ProcessOrder. A host must call SetMouseWheelScroller before that, because every rule
 * created here is subscribed to the scroller. The new, move, duplicate and delete handlers change
 * both the command list and each rule's LastXmlCommand order. They then reload the rules, write
 * the list back to the config, raise DataChanged and refresh every rule's timer duration. Most
 * lookups find a rule or command by ProcessOrder, so the code expects those values to run 0..n-1
 * without gaps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;

namespace Fensatix.Interact.UI
{
  public partial class ThPtyRuleAggregator : UserControl
  {
    /// <summary>
    /// UI rules shown in this control. After LoadRules they are sorted by
    /// LastXmlCommand.ProcessOrder, and the move and delete code keeps each rule's order equal to
    /// that of its command.
    /// </summary>
    private readonly List<ThPtyRule> _processedRules = new List<ThPtyRule>();

    /// <summary>
    /// Stays null until SetControlsFromConfigurationElement runs; IsValid and every rule handler
    /// dereference it.
    /// </summary>
    private ThirdpartyConfigurationElement _config;
    private bool _loaded;
    private ConfigMouseWheelScroller _scroller;
    /// <summary>
    /// Passed to each ThPtyRule this control creates.
    /// </summary>
    private PfkAndAppearanceConfiguration _ourConfiguration;
    public ThPtyRuleAggregator()
    {
      InitializeComponent();
      SetDynColors();
      SubscribeToEvents();
    }

    private void SetDynColors()
    {
      // Text and colors for the placeholder area that CheckIfDefaultTextShouldShow reveals when no
      // rule exists.
      _textRules.Text = LocalizationHelper.Localize("ThPtyRuleAggregator.defaultText.Text");
      _textRules.Font = FontHelper.Instance.GetFont(FontStyle.Regular, 9F);
      _textRules.ForeColor = ColorSettings.GeneralText.ToColor();
      BackColor = ColorSettings.Background.ToColor();
      colorBourder.BackColor = ColorSettings.Background.ToColor();
      _ruleFooter.BackColor = ColorSettings.ConfigAreaBackground.ToColor();
    }

    private void SubscribeToEvents()
    {
      _buttonNewPtyRule.Click += NewRulesClicked;
      _ruleFooter.LocationChanged += RuleFooterOnLocationChanged;
    }

    public delegate void DataChangedHandler(ThirdpartyConfigurationElement config);

    /// <summary>
    /// Something changed. Allow the caller to save our config.
    /// </summary>
    public event DataChangedHandler DataChanged;

    /// <summary>
    /// Is our configuration valid?
    /// </summary>
    public bool IsValid
    {
      get
      {
        // Delegates entirely to the configuration, so this is only usable after
        // SetControlsFromConfigurationElement has set _config.
        return _config.IsValid();
      }
    }

    /// <summary>
    /// Set the text and font of the new rule button once
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // The flag keeps the button text and font setup to the first call.
      if (_loaded)
      {
        return;
      }

      _loaded = true;

      _buttonNewPtyRule.Text = LocalizationHelper.Localize("NewExpandableSection.InitialHeader");
      Font font = FontHelper.Instance.GetFont(FontStyle.Bold, 9F);
      _buttonNewPtyRule.Font = font;
    }

    private void RuleFooterOnLocationChanged(object sender, EventArgs eventArgs)
    {
      AdjustHeightBasedOnFooter();
    }

    private void AdjustHeightBasedOnFooter()
    {
      // Makes the control end exactly at the footer's bottom edge. Because this runs whenever the
      // footer moves, the control grows and shrinks as docked rules push the footer down or let it
      // rise.
      Height = _ruleFooter.Top + _ruleFooter.Height;
    }

    private void NewRulesClicked(object sender, EventArgs eventArgs)
    {
      NewRuleClicked();
    }

    private void NewRuleClicked()
    {
      // The new command is added to this list, the matching rule is created, and the list is then
      // written back through OnDataChanged.
      List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> commands = _config.Commands;
      ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand newXmlCommand = GetNewXmlCommand(commands);
      commands.Add(newXmlCommand);
      // The command must already be in the list here, because RefreshTimerSpecificRuleDuration
      // looks up a rule for every command's order.
      AddNewXmlCommand(newXmlCommand);
      LoadRules(commands);
      OnDataChanged(commands);
      RefreshTimerSpecificRuleDuration(commands);
    }

    private void OnDataChanged(List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> processedCommands)
    {
      // Writes the edited list back into the config before raising the event, so handlers receive
      // the current commands through the config.
      _config.Commands = processedCommands;

      if (DataChanged != null)
      {
        DataChanged(_config);
      }
    }

    private ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand GetNewXmlCommand(ICollection processedCommands)
    {
      ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand newXmlCommand = new ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand();
      newXmlCommand.Id = _config.Id;
      newXmlCommand.CommandName = GetNextRuleName();
      // Appends at the end of the order. For example, with commands at orders 0, 1 and 2, Count is
      // 3 and the new command gets order 3.
      newXmlCommand.ProcessOrder = processedCommands.Count;
      return newXmlCommand;
    }

    private string GetNextRuleName()
    {
      // Fills the localized template with 1, 2, 3 and so on, and returns the first result that no
      // existing rule uses. For example, if the names made from 1 and 2 both exist, the loop tries
      // 2, then 3, and returns the name for 3.
      string nextRuleName = string.Format(LocalizationHelper.Localize("ThPtyRuleAggregator.ProgramRuleName"), 1);
      int i = 2;
      while (RuleNameAlreadyExists(nextRuleName))
      {
        nextRuleName = string.Format(LocalizationHelper.Localize("ThPtyRuleAggregator.ProgramRuleName"), i);
        i++;
      }

      return nextRuleName;
    }

    private bool RuleNameAlreadyExists(string commandName)
    {
      // Checks the names held by the UI rules, not the command list.
      return _processedRules.Any(rule => rule.LastXmlCommand.CommandName == commandName);
    }

    private void AddNewXmlCommand(ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand newXmlCommand)
    {
      // Layout is suspended while the rule is docked, added and wired, so the stack is laid out
      // once when ResumeLayout runs.
      SuspendLayout();
      ThPtyRule newPtyRule = new ThPtyRule(newXmlCommand, _ourConfiguration);
      newPtyRule.Dock = DockStyle.Top;
      _processedRules.Add(newPtyRule);
      // move the new pty rule to the proper area
      Controls.Add(newPtyRule);

      // Throws if SetMouseWheelScroller has not been called yet.
      _scroller.SubscribeControl(newPtyRule);

      // inform about changes in pty rules.
      SubscribeToRuleEvents(newPtyRule);

      ResumeLayout();
      CheckIfDefaultTextShouldShow();
    }

    private void CheckIfDefaultTextShouldShow()
    {
      // The placeholder is visible only while no rule exists.
      colorBourder.Visible = !_processedRules.Any();
      AdjustHeightBasedOnFooter();
    }

    private void LoadRules(List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> processedCommands)
    {
      CreateMissingRulesAndDestroyRedundantRules(processedCommands);
      SortRules();
      // Calling BringToFront in ascending ProcessOrder leaves the last rule frontmost. WinForms
      // docks back-most controls first, so the Top-docked rules stack from top to bottom in
      // ProcessOrder.
      BringControlsToFront();
      // Keeps the footer in front of every rule in the z-order.
      _ruleFooter.BringToFront();
    }

    private void BringControlsToFront()
    {
      foreach (var rule in _processedRules)
      {
        rule.BringToFront();
      }
    }

    private void CreateMissingRulesAndDestroyRedundantRules(List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> processedCommands)
    {
      // ToList takes a snapshot first, because DestroyUiRule removes items from _processedRules
      // and would otherwise change the list while it is being enumerated. This step only removes
      // rules whose Id matches no command; rules for new commands are created by
      // LoadUnconfiguredElements.
      List<ThPtyRule> uiRulesWithoutConfiguration = _processedRules.Where(c => RuleHasNoConfiguration(c, processedCommands)).ToList();
      DestroyUiRules(processedCommands, uiRulesWithoutConfiguration);
    }

    private void SortRules()
    {
      // Orders by subtraction, which gives ascending ProcessOrder for the 0..n-1 values kept here.
      _processedRules.Sort((a, b) => a.LastXmlCommand.ProcessOrder - b.LastXmlCommand.ProcessOrder);
    }

    private void DestroyUiRules(List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> processedCommands, IEnumerable<ThPtyRule> uiRulesWithoutConfiguration)
    {
      foreach (var uiRuleWithoutConfiguration in uiRulesWithoutConfiguration)
      {
        DestroyUiRule(uiRuleWithoutConfiguration, processedCommands);
      }
    }

    private void SubscribeToRuleEvents(ThPtyRule ptyRule)
    {
      ptyRule.DataChanged += Rule_DataChanged;
      ptyRule.Decrease += Rule_Decrease;
      ptyRule.Increase += Rule_Increase;
      ptyRule.Up += Rule_Up;
      ptyRule.Down += Rule_Down;
      ptyRule.Duplicate += Rule_Duplicate;
      ptyRule.Delete += Rule_Delete;
    }

    private void UnsubscribeRuleEvents(ThPtyRule ptyRule)
    {
      ptyRule.DataChanged -= Rule_DataChanged;
      ptyRule.Decrease -= Rule_Decrease;
      ptyRule.Increase -= Rule_Increase;
      ptyRule.Duplicate -= Rule_Duplicate;
      ptyRule.Delete -= Rule_Delete;
    }

    /// <summary>
    /// User clicked on Rule's decrease position
    /// </summary>
    private void Rule_Decrease(int ruleControlIndex)
    {
      // The index passed by the rule is its ProcessOrder, so moving one step earlier targets the
      // order just below it.
      MoveUI2Controls(ruleControlIndex, ruleControlIndex - 1);
    }

    /// <summary>
    /// User clicked on Rule's increase position
    /// </summary>
    private void Rule_Increase(int ruleControlIndex)
    {
      MoveUI2Controls(ruleControlIndex, ruleControlIndex + 1);
    }

    /// <summary>
    /// User clicked on Rule's up position
    /// </summary>
    private void Rule_Up(int ruleControlIndex)
    {
      MoveUI2Controls(ruleControlIndex, 0);
    }

    /// <summary>
    /// User clicked on Rule's down position
    /// </summary>
    private void Rule_Down(int ruleControlIndex)
    {
      // Moves the rule to the last order, Count - 1.
      MoveUI2Controls(ruleControlIndex, _processedRules.Count - 1);
    }

    /// <summary>
    /// Shared path for all four move buttons: renumber, restack, save, then refresh timers.
    /// </summary>
    private void MoveUI2Controls(int ccbIndex, int ccbIndex2)
    {
      List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> commands = _config.Commands;
      MoveProcessingOrder(ccbIndex, ccbIndex2, commands);
      LoadRules(commands);
      OnDataChanged(commands);
      RefreshTimerSpecificRuleDuration(commands);
    }

    private void MoveProcessingOrder(int ccbIndex, int ccbIndex2, List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> processedCommands)
    {
      // Moving a rule onto its own order changes nothing.
      if (ccbIndex == ccbIndex2)
      {
        return;
      }

      ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand candidate1XmlCommand = GetCommandByOrderNumber(ccbIndex, processedCommands);
      ThPtyRule uiCandidate1 = GetActionControlByProcessOrder(ccbIndex);
      // The moved command and its rule are parked at int.MaxValue so that the lookups by order
      // during the shift below cannot find them. Their old slot is then free for a neighbour to
      // take.
      candidate1XmlCommand.ProcessOrder = int.MaxValue;
      uiCandidate1.LastXmlCommand.ProcessOrder = int.MaxValue;
      // Example of a move from 3 to 1: the command at 2 becomes 3, the command at 1 becomes 2, and
      // the parked one then takes 1, giving orders 0, 1, 2, 3 again.
      MoveInBetweenProcessingOrderPositions(ccbIndex, ccbIndex2, processedCommands);
      candidate1XmlCommand.ProcessOrder = ccbIndex2;
      uiCandidate1.LastXmlCommand.ProcessOrder = ccbIndex2;
    }

    private void MoveInBetweenProcessingOrderPositions(int actionId1, int actionId2, List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> processedCommands)
    {
      if (actionId1 > actionId2)
      {
        // Moving to a lower order shifts the commands in between up by one. Moving to a higher
        // order shifts them down by one.
        IncrementProcessingOrder(actionId1, actionId2, processedCommands);
      }
      else
      {
        DecrementProcessingOrder(actionId1, actionId2, processedCommands);
      }
    }

    private void IncrementProcessingOrder(int controlOrderNumber1, int controlOrderNumber2, List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> processedCommands)
    {
      int startOrderNumber = Math.Max(controlOrderNumber1, controlOrderNumber2);
      int finishOrderNumber = Math.Min(controlOrderNumber1, controlOrderNumber2);
      // Walks downward from the order just below the higher bound. Each shifted command moves into
      // the slot freed just before, so two commands never share an order while the lookups by
      // order run.
      for (int i = startOrderNumber - 1; i >= finishOrderNumber; i--)
      {
        IncrementCommandOrder(GetCommandByOrderNumber(i, processedCommands));
      }
    }

    private void DecrementProcessingOrder(int controlOrderNumber1, int controlOrderNumber2, List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> processedCommands)
    {
      int startOrderNumber = Math.Min(controlOrderNumber1, controlOrderNumber2);
      int finishOrderNumber = Math.Max(controlOrderNumber1, controlOrderNumber2);
      // Walks upward from the order just above the lower bound, the mirror of
      // IncrementProcessingOrder. For example, a move from 1 to 3 turns 2 into 1 and 3 into 2.
      for (int i = startOrderNumber + 1; i <= finishOrderNumber; i++)
      {
        DecrementCommandOrder(GetCommandByOrderNumber(i, processedCommands));
      }
    }

    private void IncrementCommandOrder(ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand xmlCommand)
    {
      // The rule is looked up before the command changes, while both still hold the same order
      // value.
      GetActionControlByProcessOrder(xmlCommand.ProcessOrder).LastXmlCommand.ProcessOrder += 1;
      xmlCommand.ProcessOrder += 1;
    }

    private void DecrementCommandOrder(ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand xmlCommand)
    {
      GetActionControlByProcessOrder(xmlCommand.ProcessOrder).LastXmlCommand.ProcessOrder -= 1;
      xmlCommand.ProcessOrder -= 1;
    }

    private static ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand GetCommandByOrderNumber(int orderNumber, IEnumerable<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> processedCommands)
    {
      // First throws InvalidOperationException if no command has that order.
      return processedCommands.First(c => c.ProcessOrder == orderNumber);
    }

    private ThPtyRule GetActionControlByProcessOrder(int orderNumber)
    {
      // First throws InvalidOperationException if no rule has that order.
      return _processedRules.First(rule => rule.LastXmlCommand.ProcessOrder == orderNumber);
    }

    /// <summary>
    /// User clicked on Rule's duplicate
    /// </summary>
    private void Rule_Duplicate(int ruleControlIndex)
    {
      List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> commands = _config.Commands;
      // The copy is placed directly after the original.
      ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand duplicate = DuplicateCommand(GetCommandByOrderNumber(ruleControlIndex, commands));
      InsertDuplicatedCommand(duplicate, commands);
      OnDataChanged(commands);
      RefreshTimerSpecificRuleDuration(commands);
    }

    private void InsertDuplicatedCommand(ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand xmlCommand, List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> processedCommands)
    {
      // Opens the slot after the original by shifting every order from the copy's order up to the
      // highest one, one step up. For example, with 4 rules, duplicating order 1 gives the copy
      // order 2; the commands at 3 and 2 become 4 and 3, and the copy then takes 2.
      IncrementProcessingOrder(xmlCommand.ProcessOrder, _processedRules.Count, processedCommands);
      // The copy joins the list only after the shift, so the lookups by order during the shift
      // cannot find it.
      processedCommands.Add(xmlCommand);
      AddNewXmlCommand(xmlCommand);
      LoadRules(processedCommands);
    }

    private ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand DuplicateCommand(ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand originalXmlCommand)
    {
      ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand duplicate = originalXmlCommand.Duplicate();
      // Tries the plain copy name first. If that name is already taken, it tries the numbered form
      // from 2 upward until a name is unused.
      duplicate.CommandName = GetDuplicateRuleName(originalXmlCommand.CommandName);
      duplicate.ProcessOrder = originalXmlCommand.ProcessOrder + 1;
      // Copies get the configuration's Id, the same value GetNewXmlCommand gives new commands.
      duplicate.Id = _config.Id;
      return duplicate;
    }

    private string GetDuplicateRuleName(string originalName)
    {
      string duplicateName = string.Format(LocalizationHelper.Localize("ThPtyRuleAggregator.CopyRuleName"), originalName);
      int i = 2;
      while (RuleNameAlreadyExists(duplicateName))
      {
        duplicateName = string.Format(LocalizationHelper.Localize("ThPtyRuleAggregator.CopyRuleNameNumbered"), originalName, i);
        i++;
      }

      return duplicateName;
    }

    /// <summary>
    /// User clicked on Rule's delete
    /// </summary>
    private void Rule_Delete(int ruleControlIndex)
    {
      List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> commands = _config.Commands;
      DestroyUiRuleByOrder(ruleControlIndex, commands);
      LoadRules(commands);
      OnDataChanged(commands);
      RefreshTimerSpecificRuleDuration(commands);
    }

    private void DestroyUiRuleByOrder(int orderNumber, List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> processedCommands)
    {
      DestroyUiRule(GetActionControlByProcessOrder(orderNumber), processedCommands);
    }

    private void DestroyUiRule(ThPtyRule rule, List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> processedCommands)
    {
      // The order is read before the rule is removed, because it selects which commands to delete.
      int processOrder = rule.LastXmlCommand.ProcessOrder;
      UnsubscribeRuleEvents(rule);
      Controls.Remove(rule);
      _processedRules.Remove(rule);
      // RemoveAll deletes every command with that order, and the renumbering that follows closes
      // the gap.
      processedCommands.RemoveAll(c => c.ProcessOrder == processOrder);
      UpdateProcessOrders(processedCommands);
      CheckIfDefaultTextShouldShow();
    }

    private void UpdateProcessOrders(List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> processedCommands)
    {
      SortRules();
      for (int i = 0; i < _processedRules.Count; i++)
      {
        // Renumbers rules and their matching commands to 0..n-1 in sorted order. For example,
        // orders 0, 2, 3 left after deleting 1 become 0, 1, 2.
        _processedRules[i].LastXmlCommand.ProcessOrder = i;
        if (RuleHasConfiguration(_processedRules[i], processedCommands))
        {
          GetCommandOfRule(_processedRules[i], processedCommands).ProcessOrder = i;
        }
      }
    }

    private static ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand GetCommandOfRule(ThPtyRule rule, IEnumerable<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> processedCommands)
    {
      return processedCommands.First(xmlCommand => IsRuleOfCommand(rule, xmlCommand));
    }

    private void Rule_DataChanged(ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand xmlCommand)
    {
      // Only the single changed command is merged into the config; the list is not rewritten here,
      // unlike in OnDataChanged.
      _config.UpdateCommand(xmlCommand);
      if (DataChanged != null)
      {
        DataChanged(_config);
      }
    }

    /// <summary>
    /// Set the aggregator using the given configuration and pfk.
    /// </summary>
    /// <param name="config">configuration element</param>
    /// <param name="phoneConfig">phone configuration</param>
    public void SetControlsFromConfigurationElement(ThirdpartyConfigurationElement config, PfkAndAppearanceConfiguration phoneConfig)
    {
      // Both values must be set before any rule is created, since AddNewXmlCommand passes
      // _ourConfiguration to each new rule.
      _config = config;
      _ourConfiguration = phoneConfig;

      List<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> processedCommands = _config.Commands;
      // Stale rules are removed before unmatched commands get new rules, so a control reused with
      // a new configuration ends up with rules only for the new commands.
      CreateMissingRulesAndDestroyRedundantRules(processedCommands);
      LoadUnconfiguredElements(processedCommands);
      LoadRules(processedCommands);
      OnDataChanged(processedCommands);
      RefreshTimerSpecificRuleDuration(processedCommands);
    }

    private void RefreshTimerSpecificRuleDuration(ICollection<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> processedCommands)
    {
      foreach (var xmlCommand in processedCommands)
      {
        ThPtyRule actionButton = GetActionControlByProcessOrder(xmlCommand.ProcessOrder);
        // Passes the total command count along with each command. This requires every command's
        // order to belong to a rule, because GetActionControlByProcessOrder throws otherwise.
        actionButton.RefreshTimerSpecificRuleDuration(xmlCommand, processedCommands.Count);
      }
    }

    private void LoadUnconfiguredElements(IEnumerable<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> processedCommands)
    {
      // Creates a rule only for commands whose Id no existing rule has.
      foreach (var unconfiguredXmlCommand in processedCommands.Where(CommandHasNoRule))
      {
        AddNewXmlCommand(unconfiguredXmlCommand);
      }

      CheckIfDefaultTextShouldShow();
    }

    private static bool RuleHasConfiguration(ThPtyRule rule, IEnumerable<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> processedCommands)
    {
      return processedCommands.Any(xmlCommand => IsRuleOfCommand(rule, xmlCommand));
    }

    private static bool RuleHasNoConfiguration(ThPtyRule rule, IEnumerable<ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand> processedCommands)
    {
      return !RuleHasConfiguration(rule, processedCommands);
    }

    private bool CommandHasNoRule(ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand xmlCommand)
    {
      return _processedRules.All(rule => !IsRuleOfCommand(rule, xmlCommand));
    }

    private static bool IsRuleOfCommand(ThPtyRule rule, ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand xmlCommand)
    {
      // Rules and commands are matched by Id alone.
      return rule.LastXmlCommand.Id == xmlCommand.Id;
    }

    /// <summary>
    /// Save current state of all (expandable) sections in expanded collection
    /// </summary>
    /// <param name="expandedSections">collection of expanded sections</param>
    public void SaveExpandedSectionState(Dictionary<string, bool> expandedSections)
    {
      foreach (var processedRule in _processedRules)
      {
        // Every rule reads from and writes to the same dictionary.
        processedRule.SaveExpandedSectionState(expandedSections);
      }
    }

    /// <summary>
    /// Restore current state of expandable sections by reading the expanded collection
    /// </summary>
    /// <param name="expandedSections">collection of expanded sections</param>
    public void RestoreExpandedSectionState(Dictionary<string, bool> expandedSections)
    {
      foreach (var processedRule in _processedRules)
      {
        processedRule.RestoreExpandedSectionState(expandedSections);
      }
    }

    /// <summary>
    /// sets the parent form mousewheel scrolling method.
    /// this is needed to subscribe dynamically created controls.
    /// </summary>
    public void SetMouseWheelScroller(ConfigMouseWheelScroller scroller)
    {
      // Must be called before SetControlsFromConfigurationElement or any new rule, because
      // AddNewXmlCommand subscribes each rule through this scroller.
      _scroller = scroller;
    }

    protected override void Dispose(bool disposing)
    {
      // Disposes the designer's components container when it exists, then lets the base class
      // dispose the child controls.
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }
  }
}
