using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// Class to represent a user name. This class basically embodies
    /// the parsing and formatting rules for a full user name.
    /// </summary>
    public class UserName
    {
        #region Private Members

        private const string FirstNameKey = "firstName";
        private const string MiddleNameKey = "middleName";
        private const string LastNameKey = "lastName";
        private const string UserNameKey = "userName";

        #endregion

        #region Constructors 

        public UserName()
        {
            LastNameFirst = false;
        }

        public UserName(string uid) : this()
        {
            Uid = uid;
        }

        public UserName(Dictionary<string, string> userInfo) : this()
        {
            Update( userInfo );
        }

        public UserName( string uid, string first, string middle, string last)
            : this( uid )
        {
            FirstName = first;
            MiddleName = middle;
            LastName = last;
        }

        public UserName( string uid, string title, string first, string middle, string last, string suffix)
            : this(uid, first, middle, last )
        {
            Title = title;
            Suffix = suffix;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Property holds whether the display name should put last name first.
        /// </summary>
        [XmlIgnore]
        public bool LastNameFirst { get; set; }

        /// <summary>
        /// Return the appropriate display name based on the LastNameFirst setting.
        /// </summary>
        [XmlIgnore]
        public string DisplayName { get { return GetDisplayName(); } }

        /// <summary>
        /// Return the full name of this user, including the title and suffix.
        /// </summary>
        [XmlIgnore]
        public string FullName
        {
            get
            {
                string[] fullName = {
                                        string.Empty,
                                        string.Empty,
                                        string.Empty, 
                                        string.Empty, 
                                        string.Empty
                                    };

                if (!string.IsNullOrEmpty(Title))
                {
                    fullName[0] = Title + StringUtil.Space;
                }

                if (!string.IsNullOrEmpty(FirstName))
                {
                    fullName[1] = FirstName + StringUtil.Space;
                }

                if (!string.IsNullOrEmpty(MiddleName))
                {
                    fullName[2] = MiddleName + StringUtil.Space;
                }

                if (!string.IsNullOrEmpty(LastName))
                {
                    fullName[3] = LastName + StringUtil.Space;
                }

                if (!string.IsNullOrEmpty(Suffix))
                {
                    fullName[4] = Suffix;
                }

                string name = string.Concat(fullName);

                if (string.IsNullOrEmpty(name))
                {
                    // Without any name parts, the uid is used as the full name.
                    return Uid; 
                }
                else
                {
                    return name;
                }
            }
        }

        // The following properties are serialized as XML attributes.
        
        /// <summary>
        /// A user's title.
        /// </summary>
        [XmlAttribute]
        public string Title { get; set; }

        /// <summary>
        /// A user's first name.
        /// </summary>
        [XmlAttribute]
        public string FirstName { get; set; }
    
        /// <summary>
        /// A user's middle name.
        /// </summary>
        [XmlAttribute]
        public string MiddleName { get; set; }
    
        /// <summary>
        /// A user's last name.
        /// </summary>
        [XmlAttribute]
        public string LastName { get; set; }

        /// <summary>
        /// A user's suffix.
        /// </summary>
        [XmlAttribute]
        public string Suffix { get; set; }

        /// <summary>
        /// Volatile property holding the uid for this user. Only useful for in-memory operations.
        /// </summary>
        [XmlIgnore]
        public string Uid { get; set; }

        /// <summary>
        /// Volatile property holding the nickname. Only useful for in-memory operations.
        /// If a nickname is assigned, it will override default displayname logic.
        /// </summary>
        [XmlIgnore]
        public string Nickname { get; set; }

        [XmlIgnore]
        public string First { get => FirstName; set => FirstName = value; }

        [XmlIgnore]
        public string Middle { get => MiddleName; set => MiddleName = value; }

        [XmlIgnore]
        public string Last { get => LastName; set => LastName = value; }

        /// <summary>The user's role (job title), kept as the title.</summary>
        [XmlIgnore]
        public string Role { get => Title; set => Title = value; }

        /// <summary>
        /// Return the string that should be used to order entries by first name.
        /// </summary>
        [XmlIgnore]
        public string SortFirstName
        {
            get
            {
                return (string.IsNullOrEmpty(FirstName) ? Uid : FirstName).ToUpperInvariant();
            }
        }

        /// <summary>
        /// Return the string that should be used to order entries by last name.
        /// </summary>
        [XmlIgnore]
        public string SortLastName
        {
            get
            {
                return (string.IsNullOrEmpty(LastName) ? Uid : LastName).ToUpperInvariant();
            }
        }

        #endregion
    
        /// <summary>
        /// Returns whether or not this object has enough information to be valid,
        /// which means both a uid and a full name.
        /// </summary>
        [XmlIgnore]
        public bool Valid
        {
            get
            {
                return !string.IsNullOrEmpty(Uid) && string.IsNullOrEmpty(FullName) == false;
            }
        }

        /// <summary>
        /// Update this class based on the dictionary of information returned
        /// for a remote user.
        /// </summary>
        /// <param name="userInfo"></param>
        public void Update(Dictionary<string, string> userInfo)
        {
            Uid = userInfo[Attributes.Id];
            FirstName = userInfo[Attributes.FirstName];
            MiddleName = userInfo[Attributes.MiddleName];
            LastName = userInfo[Attributes.LastName];
        }

        /// <summary>
        /// Override so we can use Contains and such in the presence of Users.
        /// User names with the same full name will be equal here, rather
        /// than just referring to the same object in memory.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (null == obj)
            {
                return false;
            }
            else
            {
                var other = obj as UserName;
                return null == other ? false : Equals(other);
            }
        }

        public bool Equals(UserName otherName)
        {
            return null == otherName ? false : FullName.Equals(otherName.FullName);
        }

        public override int GetHashCode()
        {
            return FullName.GetHashCode();
        }

        /// <summary>
        /// This is just like the FullName function above, except that the
        /// string is reversed... LastName, Title FirstName MiddleName, Suffix
        /// </summary>
        /// <returns></returns>
        private string GetDisplayName()
        {
            string displayName = string.Empty;

            // If nickname is set, We return it without any further processing.
            if (!string.IsNullOrEmpty(Nickname))
            {
                return Nickname;
            }

            if (LastNameFirst)
            {
                if (!string.IsNullOrEmpty(LastName))
                {
                    displayName = LastName + StringUtil.Comma;
                }

                if (!string.IsNullOrEmpty(Title))
                {
                    displayName += Title + StringUtil.Space;
                }

                if (!string.IsNullOrEmpty(FirstName))
                {
                    displayName += FirstName;

                    if (!string.IsNullOrEmpty(MiddleName))
                    {
                        displayName += StringUtil.Space + MiddleName;
                    }
                }
                else if (!string.IsNullOrEmpty(MiddleName))
                {
                    displayName += MiddleName;
                }

                if (!string.IsNullOrEmpty(Suffix))
                {
                    displayName += StringUtil.Comma + Suffix;
                }
            }
            else
            {
                displayName = FullName;
            }

            char[] charactersToTrim = { ',' };
            displayName = displayName.Trim().Trim(charactersToTrim);

            return displayName;
        }
    }
}
