/*
 * Groups several Counter readings taken from one printer device under an id and a read time. Both
 * constructors start with an empty list and a printer id of 0; the one-argument constructor
 * differs only in presetting the id.
 */
using dalvaLin.Monitor.Business.Counters;
using System;
using System.Collections.Generic;

namespace dalvaLin.Monitor.Business
{
    public class CountersGroupReading
    {
        private int _id;
        private int _printerDeviceID;
        private DateTime _dateTimeRead;

        private List<Counter> _countersList;


        public int Id { get { return _id; } set { _id = value; } }
        public int PrinterDeviceID { get { return _printerDeviceID; } set { _printerDeviceID = value; } }
        public DateTime DateTimeRead { get { return _dateTimeRead; } set { _dateTimeRead = value; } }
        public List<Counter> CountersList { get { return _countersList; } set { _countersList = value; } }

        public CountersGroupReading()
        {
            _id = 0;
            _printerDeviceID = 0;
            // new DateTime() is DateTime.MinValue, so the read time stays at that value until it
            // is set, unlike Counter, which stamps the current time.
            _dateTimeRead = new DateTime();
            _countersList = new List<Counter>();

        }
        public CountersGroupReading(int id)
        {
            this._id = id;
            this._printerDeviceID = 0;
            this._dateTimeRead = new DateTime();
            this._countersList = new List<Counter>();
        }
        public void LoadCountersList()
        {
        }
    }
}
