using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Fensatix.Interact.Data
{
   /// <summary>
   /// Defaults of the third-party command settings.
   /// </summary>
   public static class ConfigurationData
   {
      public static class Defaults
      {
         /// <summary>Longest address (in bytes) a browser reliably opens.</summary>
         public const int MaxMessageLength = 2000;
      }
   }

   public partial class ThirdpartyConfigurationElement
   {
      /// <summary>
      /// A new, unused rule id.
      /// </summary>
      public int Id => NextRuleId;

      public bool IsValid()
      {
         return IsDataValid;
      }

      /// <summary>
      /// Takes the commands of an edited copy with its id counter, so the ids handed out there stay taken.
      /// </summary>
      public void SetCommands(ThirdpartyConfigurationElement edited)
      {
         ElementData.NextRuleId = edited.ElementData.NextRuleId;
         SetCommands(edited.Commands);
      }

      /// <summary>
      /// Stores an edited command in place of the command with its id.
      /// </summary>
      public void UpdateCommand(ThirdpartyConfigurationCommand command)
      {
         ReplaceCommand(command);
      }

      /// <summary>
      /// The commands that can be tried against the sample contact: the valid ones.
      /// </summary>
      public List<ThirdpartyConfigurationCommand> ProblemSolvingExamples
      {
         get { return GetCommands().Where(cmd => cmd.IsCommandValid).OrderBy(cmd => cmd.ProcessOrder).ToList(); }
      }

      /// <summary>
      /// Rebuilds the text form of every command from its settings.
      /// </summary>
      public void UpdateRawXml()
      {
         foreach (ThirdpartyConfigurationCommand command in this.ElementData.Commands)
         {
            command.RawXml = command.ToRawXml();
         }
      }

      public partial class ThirdpartyConfigurationCommand
      {
         /// <summary>Digits put before a one-digit number (caller-ID prefix), or null.</summary>
         public int? Callerid;

         /// <summary>Whether the values put in an address are URL-encoded.</summary>
         public bool UrlEncodeParameters = true;

         /// <summary>Longest address in bytes, or null for no limit.</summary>
         public int? MaxMessageLength;

         /// <summary>The command's settings in text form, as last saved.</summary>
         public string RawXml = string.Empty;

         /// <summary>
         /// The appearances the command does not run for.
         /// </summary>
         public HashSet<string> BlockedExecutionAppearances
         {
            get { return AppearanceExclusions; }
            set { AppearanceExclusions = value ?? new HashSet<string>(); }
         }

         /// <summary>
         /// True when there is no limit or the command (without its values) fits in it.
         /// </summary>
         public bool IsMessageSizeValid
         {
            get
            {
               if (!MaxMessageLength.HasValue)
               {
                  return true;
               }
               return MaxMessageLength.Value > 0 && Encoding.UTF8.GetByteCount(CommandToExecute ?? string.Empty) <= MaxMessageLength.Value;
            }
         }

         public bool CommandIsValid()
         {
            return IsCommandValid && IsMessageSizeValid;
         }

         internal string ToRawXml()
         {
            var xml = new StringBuilder("<command");
            xml.AppendFormat(" id=\"{0}\" order=\"{1}\" type=\"{2}\"", Id, ProcessOrder, CommandType);
            xml.AppendFormat(" inbound=\"{0}\" outbound=\"{1}\" answered=\"{2}\"", ExecuteOnInbound, ExecuteOnOutbound, OnlyIfCallIsAnswered);
            xml.AppendFormat(" notInContacts=\"{0}\" notInternal=\"{1}\" escapeQuotes=\"{2}\"", OnlyIfCallerNotInContacts, NotForInternalCalls, EscapeQuotes);
            xml.AppendFormat(" stripPrefix=\"{0}\" stripCountryCode=\"{1}\">", StripExternalDialingPrefix, StripUsCountryCode);
            xml.Append(System.Security.SecurityElement.Escape(CommandToExecute ?? string.Empty));
            xml.Append("</command>");
            return xml.ToString();
         }
      }
   }
}
