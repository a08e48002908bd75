using System;
using Fensatix.Interact.Server;

namespace Fensatix.Interact.Data
{
   /// <summary>
   /// The server data the dialing rules depend on.
   /// </summary>
   public class DialingAbstraction
   {
      private static readonly DialingAbstraction instance = new DialingAbstraction();

      public static DialingAbstraction Instance => instance;

      public ConfigurationInfoDataAccess ConfigurationInfoDataAccess { get; } = new ConfigurationInfoDataAccess();
   }

   /// <summary>
   /// Reads values of the configuration the server sent at logon.
   /// </summary>
   public class ConfigurationInfoDataAccess
   {
      /// <summary>
      /// The value of a configuration key, or the default of <typeparamref name="T"/> when the server did not send it.
      /// </summary>
      public T GetValue<T>(ServerConfigEnums key)
      {
         ServerConfig config = FensatixServerImpl.Instance.Config;
         if (config == null)
         {
            return default(T);
         }

         Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
         object value;
         if (type == typeof(int))
         {
            value = config.GetInt(key);
         }
         else if (type == typeof(bool))
         {
            value = config.GetBool(key);
         }
         else if (type == typeof(string))
         {
            value = config.GetString(key);
         }
         else
         {
            object[] objects = config.GetObjects(key);
            value = objects != null && objects.Length > 0 ? objects[0] : null;
         }
         return value is T result ? result : default(T);
      }
   }
}
