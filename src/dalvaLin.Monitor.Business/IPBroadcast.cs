/*
 * Holds a broadcast target as address and mask strings with an id; nothing here checks their
 * format.
 */
namespace dalvaLin.Monitor.Business
{
    public class IPBroadcast
    {
        string _iPAddress;
        string _mask;
        int _id;

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }        
        public string IPAddress
        {
            get { return _iPAddress; }
            set { _iPAddress = value; }
        }
        public string Mask
        {
            get { return _mask; }
            set { _mask = value; }
        }

        /// <summary>
        /// Only the id is set, so IPAddress and Mask stay null until assigned, unlike IPRange,
        /// whose strings start empty.
        /// </summary>
        public IPBroadcast()
        {
            _id = 0;
        }
    }
}
