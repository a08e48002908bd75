namespace Fensatix.Interact.Data
{
   public partial class ThirdpartyConfigurationElement
   {
      /// <summary>
      /// How a third-party command runs: an http/https address opened in the default browser,
      /// or a command line started as a process (a simple command is a command line too).
      /// </summary>
      public enum ThirdpartyCommandType
      {
         UriCommand,
         ShellCommand,
         SimpleCommand = ShellCommand,
         COMMAND_IS_NON_EMBEDDED_CODE = ShellCommand
      }
   }
}
