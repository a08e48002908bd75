/*
 * Holds small data carriers for phone events: a stream paired with a byte buffer, and two event
 * argument classes that fix their single value at construction.
 */
using Fensatix.Utility;
using System;

namespace Fensatix.Interact.Phone
{
    public class StreamObject
    {
        public Utility.PushBackStreamWrapper Stream;
        /// <summary>
        /// Data is not set by the constructor, so it is null until a caller assigns it.
        /// </summary>
        public byte[] Data;

        public StreamObject(Utility.PushBackStreamWrapper stream)
        {
            Stream = stream;
        }
    }


    #region PhoneShutdownEventArgs

    public class PhoneShutdownEventArgs : EventArgs
    {
        #region Properties

        private PhoneErrorCode m_pec;
        /// <summary>
        /// The setter is private, so the error code cannot change after the arguments are created.
        /// </summary>
        public PhoneErrorCode PhoneErrorCode
        {
            get { return m_pec; }
            private set { m_pec = value; }
        }

        #endregion Properties

        #region CTOR



        public PhoneShutdownEventArgs(PhoneErrorCode errorCode)
        {
            PhoneErrorCode = errorCode;
        }

        #endregion CTOR
    }

    #endregion PhoneShutdownEventArgs




    #region ConnectEventArgs

    public class ConnectEventArgs : EventArgs
    {

        #region Properties


        private NotifyLevel m_level;
        /// <summary>
        /// As with PhoneShutdownEventArgs, the level is fixed once the arguments are constructed.
        /// </summary>
        public NotifyLevel NotifyLevel
        {
            get { return m_level; }
            private set { m_level = value; }
        }


        #endregion Properties

        #region CTOR

        public ConnectEventArgs(NotifyLevel level)
        {
            NotifyLevel = level;
        }
        #endregion CTOR
    }
    #endregion ConnectEventArgs

}
