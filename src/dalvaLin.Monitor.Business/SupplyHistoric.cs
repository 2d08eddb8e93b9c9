/*
 * Stores one supply's state as saved with a reading: description, part number, capacity, color,
 * remaining status, client control id, serial number and type id. SupplyReading compares these
 * fields between two readings to detect changes, and leaves Id and ReadingID out of that
 * comparison.
 */
namespace dalvaLin.Monitor.Business
{
    public class SupplyHistoric
    {
        private int _id;
        private string _description;
        private string _partNumber;
        private int _capacity;
        private string _colorValue;
        private int _statusRemain;
        private string _clientControlID;
        private int _readingID;
        private string _serialNumber;
        private int _supplyTypeID;

        public int Id { get { return _id; } set { _id = value; } }
        public string Description { get { return _description; } set { _description = value; } }
        public string PartNumber { get { return _partNumber; } set { _partNumber = value; } }
        public int Capacity { get { return _capacity; } set { _capacity = value; } }
        public string ColorValue { get { return _colorValue; } set { _colorValue = value; } }
        public int StatusRemain { get { return _statusRemain; } set { _statusRemain = value; } }
        public string ClientControlID { get { return _clientControlID; } set { _clientControlID = value; } }
        public int ReadingID { get { return _readingID; } set { _readingID = value; } }
        public string SerialNumber { get { return _serialNumber; } set { _serialNumber = value; } }
        public int SupplyTypeID { get { return _supplyTypeID; } set { _supplyTypeID = value; } }


        public SupplyHistoric()
        {
            _id = 0;
            _description = string.Empty;
            _partNumber = string.Empty;
            _capacity = 0;
            _colorValue = string.Empty;
            _statusRemain = 0;
            _clientControlID = string.Empty;
            // ReadingID alone starts at -1. All other numbers start at 0 and all strings start
            // empty, so two freshly built entries compare equal field by field in SupplyReading.
            _readingID = -1;
            _serialNumber = string.Empty;
            _supplyTypeID = 0;
            
        }


    }
}
