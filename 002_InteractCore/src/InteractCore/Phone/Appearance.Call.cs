namespace Fensatix.Interact.Phone
{
    public partial class Appearance
    {
        private Call _call;

        /// <summary>
        /// The call that last took this appearance; null while the appearance is not in use.
        /// </summary>
        public Call Call
        {
            get { return UsedCnt > 0 ? _call : null; }
            set { _call = value; }
        }
    }
}
