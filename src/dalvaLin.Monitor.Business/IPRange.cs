/*
 * Describes an IP address range by its first and last address plus a mask, all kept as strings
 * with no format check.
 */
namespace dalvaLin.Monitor.Business
{
    public class IPRange
    {
        private int _id;
        private string _initialIp;
        private string _finalIp;
        private string _mask;

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        public string InitialIP
        {
            get { return _initialIp; }
            set { _initialIp = value; }
        }
        public string FinalIP
        {
            get { return _finalIp; }
            set { _finalIp = value; }
        }
        public string Mask
        {
            get { return _mask; }
            set { _mask = value; }
        }

        /// <summary>
        /// All three strings start empty, not null. They are set through the properties, which
        /// simply store the value.
        /// </summary>
        public IPRange()
        {
            this._id = 0;
            this.FinalIP = string.Empty;
            this.InitialIP = string.Empty;
            this.Mask = string.Empty; 
            
        }
    }
}
