/*
 * Holds the third-party command rules for a configuration element as a versioned
 * ThirdpartyConfiguration whose Commands list is the real payload, and keeps invalid commands out
 * of it. Every way in (construction, Clone, restore from the server, save from the client) first
 * upgrades single-command data to the list form, then drops commands whose IsDataValid is false,
 * reporting them through the trace on restore and save. Callers read and write the list through
 * GetCommands, SetCommands and ReplaceCommand, which hand out or store per-command duplicates so
 * outside edits never reach the stored data, and the two setters call MarkDirty only when
 * something changed. Command area codes of -2 are resolved against one static area code fetched
 * from the server once per process.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

using Fensatix.Interact.Server;

namespace Fensatix.Interact.Data
{
   public partial class ThirdpartyConfigurationElement : ConfigurationElement<ThirdpartyConfigurationElement, ThirdpartyConfigurationElement.ThirdpartyConfiguration>
   {
      /// <summary>Version of the data with a list of commands; older data held a single command.</summary>
      private const int LatestVersion = 2;
      /// <summary>
      /// Data whose VersionNumber is this value or lower (including 0) holds one command in flat
      /// fields and is rebuilt into a one-item Commands list by
      /// PerformDataValidationAndVersionUpgrade.
      /// </summary>
      private const int OldDataVersionNumber = 1;

      #region Construction/Destruction

      public ThirdpartyConfigurationElement() :
          this(new ThirdpartyConfiguration { VersionNumber = LatestVersion })
      {
      }

      /// <summary>
      /// The upgrade must run before CopyData, because CopyData carries only VersionNumber,
      /// NextRuleId and Commands, so flat single-command fields left unconverted would be lost.
      /// </summary>
      private ThirdpartyConfigurationElement(ThirdpartyConfiguration data)
      {
         data = PerformDataValidationAndVersionUpgrade(data);
         // Commands failing validation are dropped silently here; only restore and save report
         // them.
         data.Commands = data.Commands.FindAll(cmd => cmd.IsDataValid);
         // The element keeps its own copy, so the caller's data object can change later without
         // affecting it.
         ElementData = data.CopyData();
         base.ElementData = ElementData;
         SetInitialData(ElementData);
      }
      #endregion

      #region Properties
      /// <summary>
      /// Sealed so that every read or write of ElementData in this class goes straight to the base
      /// class storage.
      /// </summary>
      protected sealed override ThirdpartyConfiguration ElementData
      {
         get { return base.ElementData; }
         set { base.ElementData = value; }
      }
      #endregion

      #region Public Methods
      #region Commands
      /// <summary>
      /// Returns deep duplicates of every command, so editing the returned list or its items
      /// changes nothing until SetCommands or ReplaceCommand is called.
      /// </summary>
      public List<ThirdpartyConfigurationCommand> GetCommands()
      {
         return base.ElementData.CopyData().Commands;
      }

      public void SetCommands(List<ThirdpartyConfigurationCommand> value)
      {
         // SequenceEqual uses the command Equals, which ignores Id and compares HomeAreaCode after
         // resolution, so a list differing only in those is treated as unchanged and the element
         // is not marked dirty; a null value throws ArgumentNullException here.
         if (value.SequenceEqual(this.ElementData.Commands))
         {
            return;
         }
         // Builds a new list of duplicates, so the caller keeps ownership of the objects it passed
         // in.
         this.ElementData.Commands = new List<ThirdpartyConfigurationCommand>();
         foreach (ThirdpartyConfigurationCommand cmd in value)
         {
            this.ElementData.Commands.Add(cmd.Duplicate());
         }
         this.MarkDirty();
      }

      public List<ThirdpartyConfigurationCommand> Commands
      {
         get { return GetCommands(); }
         set { SetCommands(value); }
      }

      /// <summary>
      /// Each read returns the stored counter and then increments it, e.g. stored 5 returns 5 and
      /// leaves 6, so reading it twice uses up two ids; the increment does not mark the element
      /// dirty.
      /// </summary>
      public int NextRuleId => this.ElementData.NextRuleId++;

      /// <summary>
      /// An empty command list counts as valid, because All returns true when there are no items.
      /// </summary>
      public bool IsDataValid => this.ElementData.Commands.All(cmd => cmd.IsDataValid);

      /// <summary>
      /// Acts as replace-or-add keyed on Id: a matching command is removed and the duplicate
      /// appended at the end, so a replaced command moves to the last position in the list.
      /// </summary>
      public void ReplaceCommand(ThirdpartyConfigurationCommand command)
      {
         try
         {
            // First throws InvalidOperationException when no command has this Id, and the catch
            // below turns that into the add path.
            var commandInConfiguration = this.ElementData.Commands.First(cmdLocal => cmdLocal.Id == command.Id);
            if (command.Equals(commandInConfiguration))
            {
               return;
            }
            this.ElementData.Commands.Remove(commandInConfiguration);
         }
         catch (InvalidOperationException)
         {
            // Execution continues after the message, so the new command is still added.
            Fensatix.Utility.Trace.Instance.WriteShowMessage("Error adding new rule " + command.Id);
         }
         // Stores a duplicate so the caller's instance stays separate from the configuration.
         this.ElementData.Commands.Add(command.Duplicate());
         this.MarkDirty();
      }
      #endregion
      #endregion

      #region Protected Methods
      /// <summary>
      /// Works on a copy made after the upgrade, so apart from a version upgrade the incoming data
      /// object is left as it was.
      /// </summary>
      protected override ThirdpartyConfiguration PerformRestoreDataValidation(ThirdpartyConfiguration data)
      {
         data = PerformDataValidationAndVersionUpgrade(data).CopyData();
         // Reports each invalid command before the next line filters them out; the report must
         // come first or nothing would be left to report.
         RemoveBadConfiguration(data, "Data from Server");
         data.Commands = data.Commands.FindAll(cmd => cmd.IsDataValid);
         return data;
      }

      /// <summary>
      /// Only reports the invalid commands; it does not remove them, so each caller filters
      /// afterwards.
      /// </summary>
      private static void RemoveBadConfiguration(ThirdpartyConfiguration elementData, string message)
      {
                  elementData.Commands.FindAll(cmd => !cmd.IsDataValid).ForEach
         (
            cmd =>
            {
               ReportBadConfiguration(cmd, message);
            }
         );
      }

      /// <summary>
      /// Unlike restore, this filters the passed object in place and returns the same instance.
      /// </summary>
      protected override ThirdpartyConfiguration PerformSaveDataValidation(ThirdpartyConfiguration data)
      {
         RemoveBadConfiguration(data, "Data from Client");
         data.Commands = data.Commands.FindAll(cmd => cmd.IsDataValid);
         return data;
      }
      /// <summary>
      /// The same text serves both directions; only the prefix given in message tells server data
      /// from client data apart.
      /// </summary>
      private static void ReportBadConfiguration(ThirdpartyConfigurationCommand cmd, string message)
      {
         Fensatix.Utility.Trace.Instance.WriteShowMessage(
             $"{message} contained 3rd party configuration command that does not pass validation." +
             $" The command with id: {cmd.Id} and name: {cmd.CommandName} will not be sent to the server." +
             $" The command to execute is {cmd.CommandToExecute} with an area code of: {cmd.HomeAreaCode}");

      }
      #endregion

      #region Private Methods

      /// <summary>
      /// Data above version 1 is returned unchanged; otherwise the incoming object itself is
      /// changed and returned.
      /// </summary>
      private ThirdpartyConfiguration PerformDataValidationAndVersionUpgrade(ThirdpartyConfiguration inData)
      {
         // Any number above 1 counts as current, including values higher than LatestVersion.
         if (inData.VersionNumber > OldDataVersionNumber)
         {
            return inData;
         }

         //// NOTE: Everything below here is for version upgrades only.
         inData.Commands = new List<ThirdpartyConfigurationCommand>();
         // The new command takes its Id from this element's NextRuleId counter, not from inData,
         // and gets the default rule name numbered 1 with process order 0.
         var newCommand = new ThirdpartyConfigurationCommand()
         {
            Id = this.NextRuleId,
            CommandName = String.Format(InteractResources.pDefaultThirdPartyRuleName, 1),
            ProcessOrder = 0,
            CommandToExecute = inData.CommandToExecute,
            CommandType = inData.CommandType,
            OnlyIfCallIsAnswered = inData.OnlyIfCallIsAnswered,
            OnlyIfCallerNotInContacts = inData.OnlyIfCallerNotInContacts,
            EscapeQuotes = inData.EscapeQuotes,
            ExecuteOnInbound = inData.ExecuteOnInbound,
            ExecuteOnOutbound = inData.ExecuteOnOutbound,
            NotForInternalCalls = inData.NotForInternalCalls,
            StripExternalDialingPrefix = inData.StripExternalDialingPrefix,
            StripUsCountryCode = inData.StripUsCountryCode,
            HomeAreaCode = inData.HomeAreaCode
         };

         inData.Commands.Add(newCommand);
         // Marking the data as current means a second pass through this method returns at the
         // version check and does not rebuild the list.
         inData.VersionNumber = LatestVersion;
         return inData;
      }
      #endregion

      #region Copy Methods
      /// <summary>
      /// The copy goes through the private constructor, so the clone is checked again and invalid
      /// commands are dropped from it.
      /// </summary>
      public override ThirdpartyConfigurationElement Clone()
      {
         return new ThirdpartyConfigurationElement(ElementData.Copy());
      }
      #endregion

      /// <summary>
      /// Elements of this type are created only through the constructors and Clone; this factory
      /// always throws.
      /// </summary>
      protected override ThirdpartyConfigurationElement NewElement() => throw new InvalidOperationException();

      /// <summary>
      /// ThirdpartyConfigurationCommand is the key class for this structure.  This class maps to what appears in the configuration editor.
      /// It can be created from scratch, from other commands or even from the ThirdpartyConfigurationElement.
      /// </summary>
      public partial class ThirdpartyConfigurationCommand
      {
         /// <summary>Area code meaning "take the configuration area code of the site from the server".</summary>
         public const int ConfigurationAreaCode = -2;
         /// <summary>The server has no area code for dialing rules.</summary>
         public const int DoNotUseAreaCodeForDialingRules = -1;
         /// <summary>Area code of a site that does not have one.</summary>
         public const int PseudoAreaCodeForASiteThatDoesNotHaveOne = DoNotUseAreaCodeForDialingRules;
         /// <summary>Highest area code a command can carry.</summary>
         public const int DefaultCommandAreaCode = 999;

         /// <summary>
         /// Public fields written directly by the editor, the version upgrade and Duplicate; Equals
         /// compares all of these except Id.
         /// </summary>
         public int Id = 1;
         public string CommandName = string.Empty;
         public int ProcessOrder = 0;
         public string CommandToExecute = string.Empty;
         public ThirdpartyCommandType CommandType = ThirdpartyCommandType.UriCommand;
         public bool OnlyIfCallIsAnswered = false;
         public bool OnlyIfCallerNotInContacts = false;
         public bool EscapeQuotes = false;
         public bool ExecuteOnInbound = true;
         public bool ExecuteOnOutbound= false;
         public bool NotForInternalCalls = false;
         public bool StripExternalDialingPrefix = false;
         public bool StripUsCountryCode = false;

         public ThirdpartyConfigurationCommand()
         {
            AppearanceExclusions = new HashSet<string>();
         }

         /// <summary>
         /// Reading it resolves the stored value: null stays null, -2 becomes AreaCodeFromServer,
         /// anything else is returned as stored; e.g. stored -2 with server code 512 reads 512, or
         /// -1 if the server has none.
         /// </summary>
         public int? HomeAreaCode
         {
            get { return areaCode.HasValue ? (IsConfigurationAreaCode ? AreaCodeFromServer : areaCode.Value) : (int?)null; }
            set { areaCode = value; }
         }
         /// <summary>
         /// The raw stored value, possibly -2; Duplicate copies this field rather than HomeAreaCode
         /// so a copy still follows the server value.
         /// </summary>
         private int? areaCode;

         private bool IsConfigurationAreaCode => areaCode == ConfigurationAreaCode;

         public HashSet<string> AppearanceExclusions
         {
             get => appearanceExclusions;
             set => appearanceExclusions= value;
         }
         private HashSet<string> appearanceExclusions;


         /// <summary>
         /// A command is valid only when its area code and its command text both pass.
         /// </summary>
         public bool IsDataValid
         {
            get { return IsAreaCodeValid && IsCommandValid; }
         }

         /// <summary>
         /// Determine if the portion of the rule that has to do with the configuration areacode of the a site is valid or not.
         /// 
         /// If the area code is not the configuration area code then it needs to be between the codes that indicate things
         /// like missing or skipped.
         /// </summary>
         public bool IsAreaCodeValid
         {
            get
            {
               // The -2 placeholder is accepted whatever the server later returns.
               if (IsConfigurationAreaCode)
               {
                  return true;
               }
               var areaCode = HomeAreaCode;
               // Valid range is -1 to 999 inclusive, e.g. 1000 or -3 fail; a null area code passes
               // because lifted comparisons with null are false.
               if (areaCode < PseudoAreaCodeForASiteThatDoesNotHaveOne || areaCode > DefaultCommandAreaCode)
               {
                  return false;
               }
               return true;
            }
         }

         /// <summary>
         /// Check to see if the current command is valid. The valid types are Uri or Simple.
         /// 
         /// For Uri the Command must start with one of http:// or https://.
         /// </summary>
         public bool IsCommandValid
         {
            get
            {
               var command = CommandToExecute;
               // An empty command fails for every command type.
               if (String.IsNullOrEmpty(command))
               {
                  return false;
               }
               // Any non-empty text is accepted for SimpleCommand; every other command type is
               // checked as a URI.
               if (CommandType == ThirdpartyCommandType.SimpleCommand)
               {
                  return true;
               }
               return IsUriCommandValid();
            }
         }

         private bool IsUriCommandValid()
         {
            var command = CommandToExecute;
            if (String.IsNullOrEmpty(command))
            {
               return false;
            }
            // Needs an absolute URI, so a relative path or bare host name fails before the scheme
            // check.
            if (Uri.TryCreate(command, UriKind.Absolute, out Uri uri))
            {
               return IsUriSchemeHttpOrHttps(uri);
            }
            return false;
         }

         private static bool IsUriSchemeHttpOrHttps(Uri uri)
         {
            return (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
         }

         /// <summary>
         /// True for any server area code of 0 or more; the -1 returned when the server has none
         /// makes it false.
         /// </summary>
         public bool IsAreaCodeAvailableFromServer => AreaCodeFromServer > DoNotUseAreaCodeForDialingRules;

         #region Configuration area code handling.  Yuck!

         /// <summary>
         /// Shared by every command in the process and filled lazily by AreaCodeFromServer.
         /// </summary>
         private static int? areaCodeFromServer;
         // The value of this property is only valid following this classes use of the DA class for the configuartion info and then querying the DA for the area code.


         public static int AreaCodeFromServer
         {
            get
            {
               // If the server returns null the cache stays empty, so the next read queries the
               // data access again.
               if (!areaCodeFromServer.HasValue)
               {
                  areaCodeFromServer =
                      DialingAbstraction.Instance.ConfigurationInfoDataAccess.GetValue<int?>(ServerConfigEnums.ConfigurationArea);
               }
               // Falls back to -1 when the server gives no area code.
               return areaCodeFromServer ?? DoNotUseAreaCodeForDialingRules;
            }
         }

         /// <summary>
         /// This is a hook for testing only.  It should not be used in production.
         /// Why?  It was hard to inject the value we needed to test so we did this.
         /// </summary>
         /// <param name="code"></param>
         public static void __FOR_TEST_ONLY_SetAreaCodeFromServer(int? code)
         {
            areaCodeFromServer = code;
         }
         #endregion

         internal ThirdpartyConfigurationCommand Duplicate()
         {
            // AppearanceExclusions gets a new set so editing the copy's exclusions leaves the
            // original untouched.
            var copy = new ThirdpartyConfigurationCommand()
            {
               Id = Id,
               CommandName = CommandName,
               ProcessOrder = ProcessOrder,
               CommandToExecute = CommandToExecute,
               CommandType = CommandType,
               OnlyIfCallIsAnswered = OnlyIfCallIsAnswered,
               OnlyIfCallerNotInContacts = OnlyIfCallerNotInContacts,
               EscapeQuotes = EscapeQuotes,
               ExecuteOnInbound = ExecuteOnInbound,
               ExecuteOnOutbound = ExecuteOnOutbound,
               NotForInternalCalls = NotForInternalCalls,
               StripExternalDialingPrefix = StripExternalDialingPrefix,
               StripUsCountryCode = StripUsCountryCode,
               areaCode = this.areaCode,
               AppearanceExclusions = new HashSet<string>(AppearanceExclusions),
               Callerid = Callerid, UrlEncodeParameters = UrlEncodeParameters, MaxMessageLength = MaxMessageLength, RawXml = RawXml
            };
            return copy;
         }

         /// <summary>
         /// Compares settings only: Id and RawXml are not checked, so two rules with different ids
         /// but the same settings are equal.
         /// </summary>
         public override bool Equals(object obj)
         {
            if (obj == null || GetType() != obj.GetType())
            {
               return false;
            }
            var cmd = (ThirdpartyConfigurationCommand)obj;

            if (cmd.CommandName != CommandName)
            {
               return false;
            }
            if (cmd.ProcessOrder != ProcessOrder)
            {
               return false;
            }
            if (cmd.CommandToExecute != CommandToExecute)
            {
               return false;
            }
            if (cmd.CommandType != CommandType)
            {
               return false;
            }
            if (cmd.OnlyIfCallIsAnswered != OnlyIfCallIsAnswered)
            {
               return false;
            }
            if (cmd.OnlyIfCallerNotInContacts != OnlyIfCallerNotInContacts)
            {
               return false;
            }
            if (cmd.EscapeQuotes != EscapeQuotes)
            {
               return false;
            }
            if (cmd.ExecuteOnInbound != ExecuteOnInbound)
            {
               return false;
            }
            if (cmd.ExecuteOnOutbound != ExecuteOnOutbound)
            {
               return false;
            }
            if (cmd.NotForInternalCalls != NotForInternalCalls)
            {
               return false;
            }
            if (cmd.StripExternalDialingPrefix != StripExternalDialingPrefix)
            {
               return false;
            }
            if (cmd.StripUsCountryCode != StripUsCountryCode)
            {
               return false;
            }
            // Compares resolved area codes, so a command storing -2 equals one storing 512 when
            // the server code is 512.
            if (cmd.HomeAreaCode != HomeAreaCode)
            {
               return false;
            }
            if (cmd.Callerid != Callerid || cmd.UrlEncodeParameters != UrlEncodeParameters || cmd.MaxMessageLength != MaxMessageLength)
            {
               return false;
            }
            // SetEquals ignores order, so exclusions listed in a different order still match.
            if (!cmd.AppearanceExclusions.SetEquals(AppearanceExclusions))
            {
               return false;
            }
            return true;

         }
         public override int GetHashCode()
         {
            return Id;
         }
      }

      /// <summary>
      /// The serialized form of the element: VersionNumber, NextRuleId and Commands make up current
      /// data, while the remaining flat fields hold the single command of version 1 data and are
      /// read only by the upgrade.
      /// </summary>
      public class ThirdpartyConfiguration : ICopyableData
      {
         public int VersionNumber;
         public List<ThirdpartyConfigurationCommand> Commands;
         public int NextRuleId;
         public string CommandToExecute = string.Empty;
         public ThirdpartyCommandType CommandType = ThirdpartyCommandType.UriCommand;
         public bool OnlyIfCallIsAnswered = false;
         public bool OnlyIfCallerNotInContacts = false;
         public bool EscapeQuotes = false;
         public bool ExecuteOnInbound = true;
         public bool ExecuteOnOutbound = false;
         public bool NotForInternalCalls = false;
         public bool StripExternalDialingPrefix = false;
         public bool StripUsCountryCode = false;
         public int? HomeAreaCode;


         public ThirdpartyConfiguration()
         {
            Commands = new List<ThirdpartyConfigurationCommand>();
         }

         public ThirdpartyConfiguration Copy()
         {
            return CopyData();
         }

         /// <summary>
         /// Duplicates each command; the flat single-command fields are not copied and keep their
         /// defaults in the copy.
         /// </summary>
         internal ThirdpartyConfiguration CopyData()
         {
            var copy = new ThirdpartyConfiguration
            {
               NextRuleId = NextRuleId,
               VersionNumber = VersionNumber
            };
            foreach (ThirdpartyConfigurationCommand cmd in Commands)
            {
               copy.Commands.Add(cmd.Duplicate());
            }
            return copy;
         }
      }
   }
}
