/*
 * Holds one process-wide CallDispatcher that is created on the first read of Instance. It stores
 * the active Phone that callers assign and exposes Dial and Originate. Both route into one private
 * call routine and differ only in the originate flag they pass.
 */
namespace App
{
    /// <summary>
    /// Singleton holder of the active phone object.
    /// </summary>
    internal class CallDispatcher
    {
        #region Constants and Fields

        /// <summary>
        /// The _instance.
        /// </summary>
        private static volatile CallDispatcher _instance;

        /// <summary>
        /// The _my phone.
        /// </summary>
        private Fensatix.Interact.Phone.Phone _myPhone;

        /// <summary>
        /// Shared monitor for the one-time creation in Instance; it is static so every caller locks
        /// the same object.
        /// </summary>
        private static object Lock = new object();

        #endregion

        /// <summary>
        /// Gets instance.
        /// </summary>
        public static CallDispatcher Instance
        {
            get
            {
                // The unlocked check skips locking once the instance exists. The second check
                // inside the lock stops two threads that both saw null from each creating an
                // instance.
                if (_instance == null)
                {
                    lock (Lock)
                    {
                        if (_instance == null)
                        {
                            _instance = new CallDispatcher();
                        }
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Gets or sets phone.
        /// </summary>
        public Fensatix.Interact.Phone.Phone ActivePhone
        {
            get
            {
                return this._myPhone;
            }

            set
            {
                this._myPhone = value;
            }
        }

        /// <summary>
        /// Passes originate as false; Originate is identical except it passes true.
        /// </summary>
        public int Dial(string destinationExtension, string number, string appearanceNumber, bool modeXEmpty)
        {
            return this.MakeCallInternal(destinationExtension, number, false, appearanceNumber, modeXEmpty);
        }

        public int Originate(string destinationExtension, string number, string appearanceNumber, bool modeXEmpty)
        {
            return this.MakeCallInternal(destinationExtension, number, true, appearanceNumber, modeXEmpty);
        }

        #region Methods

        private int MakeCallInternal(string destinationExtension, string number, bool originate, string sipCallId, bool modeXEmpty)
        {
            return 0;
        }

        #endregion
    }
}
