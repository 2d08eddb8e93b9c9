/*
 * Holds one page-counter reading from a device: total, mono and color counts, the kind of counter,
 * and the local time the object was created. Ids and counts start at 0 until a caller sets them.
 */
using System;
using System.Text.Json.Serialization;

namespace dalvaLin.Monitor.Business.Counters
{
    public class Counter
    {
        private int _id;
        private int _groupReadingID;
        private int _total;
        private int _mono;
        private int _color;
        private CounterType _type;
        private DateTime _dateTimeRead;

        public int GroupReadingID { get { return _groupReadingID; } set { _groupReadingID = value; } }
        public int ID { get { return _id; } set { _id = value; } }
        /// <summary>
        /// Has no setter and is set only in the constructor, so it records when the object was
        /// built, not when a caller later filled in the counts.
        /// </summary>
        public DateTime DateTimeRead
        {
            get { return _dateTimeRead; }
        }
        public int Total { get { return _total; } set { _total = value; } }
        public int Mono { get { return _mono; } set { _mono = value; } }
        public int Color { get { return _color; } set { _color = value; } }
        /// <summary>
        /// System.Text.Json writes and reads this enum by its name rather than by its number.
        /// </summary>
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public CounterType Type { get { return _type; } set { _type = value; } }
        public Counter()
        {
            _total = 0;
            _mono = 0;
            _color = 0;
            _dateTimeRead = DateTime.Now;
            _id = 0;

        }
        public Counter(CounterType type)
            : this()
        {
            _type = type;
        }
    }
}
