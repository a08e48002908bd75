/*
 * Holds contact settings, a byte payload and an Outlook sync delay in seconds, in a nested data
 * object wrapped by the generic base element. Property setters write into that object and call
 * MarkDirty only when the value changes. UpdateInitialBytes instead stores the bytes and passes
 * the data back to SetInitialData without marking it dirty. The data class can copy itself so that
 * copies don't share the byte array.
 */
using System.Linq;
using System.Xml.Serialization;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.UI
{
   public class ContactsConfigElement : ConfigurationElement<ContactsConfigElement, ContactsConfigElement.ContactsConfiguraton>
   {
      #region Constructors

      public ContactsConfigElement( )
         : base( )
      {
         SetInitialData( ElementData );
      }

      #endregion

      #region Properties

      protected sealed override ContactsConfiguraton ElementData
      {
         get
            => base.ElementData;
         set
            => base.ElementData = value;
      }

      public byte [ ] Bytes
      {
         get
            => ElementData.Bytes;
         set
         {
            // Compares array references, not contents, so assigning a new array with equal bytes
            // still marks the element dirty.
            if( ElementData.Bytes == value )
               return;
            
            ElementData.Bytes = value;
            MarkDirty( );
         }
      }

      public int OutlookSyncDelaySeconds
      {
         get
            => ElementData.OutlookSyncDelaySeconds;
         set
         {
            if( value == ElementData.OutlookSyncDelaySeconds )
               return;

            ElementData.OutlookSyncDelaySeconds = value;
            MarkDirty( );
         }
      }
      #endregion

      #region Methods

      public void UpdateInitialBytes( byte [ ] bytes )
      {
         ElementData.Bytes = bytes;
         SetInitialData( ElementData );
      }

      protected override ContactsConfigElement NewElement( ) => new ContactsConfigElement( );

      #endregion

      public class ContactsConfiguraton : ICopyableData
      {
         #region Properties

         /// <summary>
         /// Bytes is excluded from XML serialization.
         /// </summary>
         [XmlIgnore]
         public byte[] Bytes;
         public int OutlookSyncDelaySeconds = App.ConstantTable.GetInt32( 50926 );
         #endregion

         #region ICopyableData Members

         /// <summary>
         /// ToArray gives the copy its own array, and a null Bytes stays null.
         /// </summary>
         public ContactsConfiguraton Copy( ) => new ContactsConfiguraton { Bytes = Bytes?.ToArray( ), OutlookSyncDelaySeconds = OutlookSyncDelaySeconds };

         #endregion
      }
   }
}
