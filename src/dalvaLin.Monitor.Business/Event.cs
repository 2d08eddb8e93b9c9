/*
 * Models a device event with raised and solved times kept as strings, a description code and text,
 * and status flags. Both date setters replace any text that DateTime.TryParse rejects with the
 * current time from TimeFormat.GetDateTimeNowToString. Every public setter, including the boolean
 * flags, resets IsSaved to false, and IsSaved itself is read-only.
 */
using dalvaLin.Monitor.Business.Events;
using System;

namespace dalvaLin.Monitor.Business
{
    public class Event
    {
        private int _id;
        private string _dateRaised;
        private string _dateSolved;
        private int _descriptionCode;
        private string _description;
        private int _location;
        private int _training;
        private int _unit;
        private bool _isSolved;
        private bool _isSent;
        private bool _isSaved;
        private bool _isClosed;
        private int _severity;
        private int _printerDeviceID;



        public int ID { get { return _id; } set { _id = value; } }
        public string DateRaised
        {
            // The getter can rewrite the field: if the stored text does not parse, it is replaced
            // by the current time before being returned. Unlike the setter, this rewrite does not
            // clear IsSaved.
            get
            {
                DateTime result;
                if (!DateTime.TryParse(_dateRaised, out result))
                {
                    _dateRaised = TimeFormat.GetDateTimeNowToString();
                }

                return _dateRaised;
            }
            // Null, empty or unparseable text is not stored; the current time is stored instead.
            // For example, setting "not a date" stores the current time in yyyy/MM/dd HH:mm:ss
            // form.
            set
            {
                DateTime result;
                if (DateTime.TryParse(value, out result) == false)
                {
                    _dateRaised = TimeFormat.GetDateTimeNowToString();
                }
                else
                {
                    _dateRaised = value;
                }
                _isSaved = false;
            }
        }
        /// <summary>
        /// Starts null, and the getter returns it unchanged, so readers must expect null for an
        /// unsolved event. Setting null or invalid text stores the current time, so the setter
        /// cannot clear it back to null.
        /// </summary>
        public string DateSolved
        {
            get { return _dateSolved; }
            set
            {
                DateTime result;
                if (DateTime.TryParse(value, out result) == false)
                {
                    _dateSolved = TimeFormat.GetDateTimeNowToString();
                }
                else
                {
                    _dateSolved = value;
                }
                _isSaved = false;
            }
        }
        public int Unit { get { return _unit; } set { _unit = value; _isSaved = false; } }
        public int DescriptionCode { get { return _descriptionCode; } set { _descriptionCode = value; _isSaved = false; } }
        public string Description { get { return _description; } set { _description = value; _isSaved = false; } }

        public int Location { get { return _location; } set { _location = value; _isSaved = false; } }
        public int Training { get { return _training; } set { _training = value; _isSaved = false; } }
        public bool IsSolved { get { return _isSolved; } set { _isSolved = value; _isSaved = false; } }
        public bool IsSent { get { return _isSent; } set { _isSent = value; _isSaved = false; } }
        /// <summary>
        /// Read-only; the constructor and every setter in this class leave it false.
        /// </summary>
        public bool IsSaved { get { return _isSaved; } }
        public bool IsClosed { get { return _isClosed; } set { _isClosed = value; _isSaved = false; } }
        public int Severity { get { return _severity; } set { _severity = value; _isSaved = false; } }
        public int PrinterDeviceID { get { return _printerDeviceID; } set { _printerDeviceID = value; _isSaved = false; } }



        public Event()
        {
            _id = 0;
            // The raised time defaults to now as a formatted string, while the solved time stays
            // null.
            _dateRaised = TimeFormat.GetDateTimeNowToString();
            _dateSolved = null;
            _descriptionCode = 0;
            _description = string.Empty;
            _location = 0;
            _training = 0;
            _unit = 0;
            _isSolved = false;
            _isSent = false;
            _isSaved = false;
            _isClosed = false;
            _severity = 0;
            _printerDeviceID = 0;
        }

    }
}
