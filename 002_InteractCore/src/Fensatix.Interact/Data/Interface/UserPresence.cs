using System;
using Fensatix.Utility;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Class to represent a user's presence. This class basically embodies
    /// the parsing and formatting rules for user's presence.
    /// </summary>
    public class UserPresence
    {       
        /// <summary> Valid UserPresence default values. </summary>
        private const int DefaultIndex = -1;
        private const string EmptyUserPresence = "";
        public const string InOffice = "In Office";
        public const string AtMeeting = "At A Meeting";
        public const string OnVacation = "On Vacation";
        public const string OnBusiness = "On Business Trip";
        public const string AtHome = "At Home";
        public const string Away = "Away";
        public const string Busy = "Busy";
          
        #region Constructors

        public UserPresence()
            : this(DefaultIndex)
        {
        }

        public UserPresence(int index)
        {
            Index = index;
        }
        #endregion

        #region Private Members
        private int index;
        private string[] presenceStrings = new string[0];
        #endregion

        #region Public properties
        private int Index { get { return index; } set { index = value; } }
        public string[] PresenceStrings { get { return presenceStrings; } set { presenceStrings = value;  } }

        /// <summary>
        /// Return the appropriate Presence based on the index.
        /// </summary>
        public string Presence
        {
            get
            {
                return ValidIndex ? PresenceStrings[Index] : EmptyUserPresence;
            }
        }

        /// <summary>
        /// Check if the index is valid
        /// </summary>
        private bool ValidIndex
        {
            get 
            { 
                return null != PresenceStrings && Index >= 0 && Index < PresenceStrings.Length;
            }
        }
        #endregion

        /// <summary>
        /// Set a new index for the UserPresence
        /// Return true if index modified successfully
        /// </summary>
        /// <param name="newIndex"></param>
        /// <returns>modified</returns>
        public bool Update(int newIndex)
        {
            // if the index isn't modified
            if(newIndex == Index)
            {
                return false;
            }
            // Check if the new index is valid
            if ( newIndex >= 0 && newIndex < PresenceStrings.Length )
            {
                Index = newIndex;
            }else
            {
                // Set default UserPresence
                Index = DefaultIndex;
            }
            return true;
        }
        internal void SetPresenceStrings(string[] userPresenceStrings)
        {
            if (userPresenceStrings != null)
            {
                PresenceStrings = userPresenceStrings;
            }            
            else
            {
                Trace.Instance.TraceCritical("Cannot set null UserPresence");
            }
        }
    }
}
