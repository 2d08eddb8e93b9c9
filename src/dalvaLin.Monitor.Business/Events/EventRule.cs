/*
 * Defines one discard rule as an integer RFCType plus a wildcard RuleText, both mapped to XML
 * elements. The Regex property turns RuleText into a regular expression.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace dalvaLin.Monitor.Business.Events
{
    [Serializable()]
    public class EventRule
    {
        private int _rFCType;
        private string _ruleText;
        private Regex _regex;


        [XmlElement("RFCType", typeof(int))]
        public int RFCType
        {
            get
            {
                return this._rFCType;
            }
            set
            {
                this._rFCType = value;
            }
        }

        [XmlElement("RuleText", typeof(string))]
        public string RuleText
        {
            get
            {
                return this._ruleText;
            }
            set
            {
                this._ruleText = value;
            }
        }

        public Regex Regex
        {
            get
            {
                // Rebuilt on every read: '*' becomes '.*', '[' is escaped, '?' becomes '.', the
                // result is lower-cased, and only a leading ^ anchors it, so it matches as a
                // prefix. Example: "Paper*Jam?" gives "^paper.*jam.", which matches "paper tray
                // jam1 extra". Other regex characters such as '.' or '(' keep their regex meaning.
                _regex = new Regex(@"^" +
                    this._ruleText.Replace(@"*", @".*").
                    Replace(@"[", @"\[").
                    Replace(@"?", @".").ToLowerInvariant());

                return this._regex;
            }
            set { _regex = value; }

        }
        


        public EventRule()
        {
            this._rFCType = 0;
            this._ruleText = "";
        }
    }
}
