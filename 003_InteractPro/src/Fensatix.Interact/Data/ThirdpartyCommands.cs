using System.Collections.Generic;
using CommandType = Fensatix.Interact.Data.ThirdpartyConfigurationElement.ThirdpartyCommandType;

namespace Fensatix.Interact.Data
{
   /// <summary>
   /// What each kind of third-party command supports: an address (URI command) is limited in
   /// length, and a command line (shell command) can have its quotes escaped.
   /// </summary>
   public static class ThirdpartyCommands
   {
      public sealed class CommandTypeInfo
      {
         public CommandTypeInfo(bool supportsMaximumMessageLength, bool supportsEscapingQuotes)
         {
            SupportsMaximumMessageLength = supportsMaximumMessageLength;
            SupportsEscapingQuotes = supportsEscapingQuotes;
         }

         public bool SupportsMaximumMessageLength { get; }

         public bool SupportsEscapingQuotes { get; }
      }

      public static readonly IReadOnlyDictionary<CommandType, CommandTypeInfo> Commands = new Dictionary<CommandType, CommandTypeInfo>
      {
         { CommandType.UriCommand, new CommandTypeInfo(true, false) },
         { CommandType.ShellCommand, new CommandTypeInfo(false, true) }
      };
   }
}
