/*
 * Keeps a list of EventRule objects, serialized as a Rules XML array, and tests event text against
 * them to decide whether an event should be dropped.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace dalvaLin.Monitor.Business.Events
{
    [Serializable()]
    public class EventsRulesManager
    {
        private List<EventRule> _eventsRules;

        [XmlArray("Rules")]
        [XmlArrayItem("EventsRules", typeof(EventRule))]
        public List<EventRule> EventsRules
        {
            get
            {
                return this._eventsRules;
            }
            set
            {
                this._eventsRules = value;
            }
        }

        public EventsRulesManager()
        {
            this._eventsRules = new List<EventRule>();
        }

        /// <summary>
        /// Indica se o evento deve ser descartado.
        /// </summary>
        public bool DiscardEventRulesTest(string ruleText, int RFCType)
        {
            // Returns true at the first rule whose pattern matches the lower-cased text and whose
            // RFCType equals the given one; an empty list yields false. Example: rule "toner*"
            // with type 3 matches ("Toner Low", 3) but not ("Toner Low", 4). A rule with empty
            // RuleText becomes "^" and matches any text of its type.
            foreach (EventRule rule in this._eventsRules)
            {
                ruleText = ruleText.ToLowerInvariant();
                if (rule.Regex.IsMatch(ruleText) && RFCType == rule.RFCType)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
