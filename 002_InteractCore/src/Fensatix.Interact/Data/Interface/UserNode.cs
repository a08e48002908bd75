using System;
using System.Collections.ObjectModel;
using System.Linq;
using Fensatix.Utility;

namespace Fensatix.Interact.Data
{
    //
    // Manages a BLF node representing a single user. 
    //
    public class UserNode : BLFNode
    {
        #region Private Members

        private const int DataSizeBytes = 6;
        private const int DataSizeBytes2 = 7;
        private const int DataSizeBytes3 = 8;

        // Legend Entity data for this node.
        private ReadOnlyCollection<byte> encodedUserData;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for UserNode type. 
        /// </summary>
        /// <param name="data">Blob of raw byte[] encoded data used to populate 
        /// data members of this class.</param>
        public UserNode( byte[] data )
        {
            // Set the id and data size
            setNodeID( data, DataSizeBytes, DataSizeBytes2 );
            processUserNodeData( data );
        }

        #endregion

        #region Public properties

        public ReadOnlyCollection< byte> EncodedUserData { get { return encodedUserData; } private set { encodedUserData = value; } }

        /// <summary>
        /// The Legend ID value for this user.
        /// </summary>
        public uint LegendID { get { return ID.ID; } }

        #endregion

        #region System.Object Overrides & Equality

        /// <summary>
        /// Determines if this <see cref="UserNode"/> is equal to the specified 
        /// <see cref="UserNode"/>.
        /// </summary>
        /// <remarks>
        /// Equality is determined by comparing the LegendID, followed by the
        /// encoded Entity.
        /// </remarks>
        /// <param name="other">
        /// The <see cref="UserNode"/> to compare against this <see cref="UserNode"/>.
        /// </param>
        /// <returns>
        /// True if the <see cref="UserNode"/> is the same as this <see cref="UserNode"/>, 
        /// otherwise false.
        /// </returns>
        public bool Equals( UserNode other )
        {
            if (other == null)
            {
                return false;
            }

            if (LegendID == other.LegendID)
            {
                return this.EncodedUserData.SequenceEqual( other.EncodedUserData );
            }

            return false;
        }

        /// <summary>
        /// Gets the hash code for this <see cref="UserNode"/>
        /// </summary>
        /// <returns>An integer hash code</returns>
        public override int GetHashCode()
        {
            return (int)LegendID;
        }

        public override bool Equals(object obj)
        {
            // Determine if the object is non null
            if ( obj == null )
            {
                return false;
            }

            // Determine if the object is the same type
            UserNode other = obj as UserNode;
            if ( other != null )
            {
                return Equals( other );
            }

            return false;
        }

        #endregion

        #region Private Member Functions 

        //
        // Updates sub-class fields.
        // Bytes 6-7 of the raw byte array hold the length of the
        // encoded user Legend Entity, which starts at byte 8.
        //
        private void processUserNodeData( byte[] data )
        {
            // Determine the length of the encoded entity
            int startIndex = data[DataSizeBytes] << 8 | data[DataSizeBytes2];

            // get the entity if the data is long enough to hold it
            if ( isEncodedUserEntityIdentifiable( data, startIndex ) )
            {
                EncodedUserData = Array.AsReadOnly( getEncodedUserEntityID( data, startIndex ) );
            }
            else
            {
                Fensatix.Utility.Trace.Instance.TraceVerbose("Incorrect legend ID." );
            }
        }


        //
        // Checks that the data holds the whole entity of the given length.
        //
        private static bool isEncodedUserEntityIdentifiable( byte[] data, int startIndex )
        {
            return data.Length >= DataSizeBytes3 + startIndex;
        }

        private static byte[] getEncodedUserEntityID( byte[] data, int startIndex )
        {
            return data.Skip( DataSizeBytes3 ).Take( startIndex ).ToArray();
        }


        #endregion
    } // end class UserNode
 } // end namespace Fensatix.Interact.Data
