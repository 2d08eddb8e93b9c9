/*
 * Defines the event type handed to the agent SDK's event module, carrying a printer's identifying
 * fields and serializing them as the event's raw data.
 */
using Newtonsoft.Json.Linq;
using FensaTra.SDK.Modules.Event;

namespace dalvaLin.Sdk.DataCollector.Domain.Events
{
    public class EventInfo : EventBase
    {
        public string SerialNumber { get; set; }
        public string? Manufacturer { get; set; }
        public string? Model { get; set; }
        public string? MacAddress { get; set; }
        public string? AddressName { get; set; }

        public EventInfo(DateTimeOffset occurencedateOffset, CriticalityEnum criticality, int eventCode) : base(
            occurencedateOffset, criticality, eventCode)
        {
        }

        /// <summary>
        /// Builds the raw-data JSON through a dynamic JObject, one property per field under the
        /// same name as the C# property.
        /// </summary>
        public override JObject FillRawData()
        {
            dynamic eventObject = new JObject();
            eventObject.SerialNumber = this.SerialNumber;
            eventObject.Manufacturer = this.Manufacturer;
            eventObject.Model = this.Model;
            eventObject.MacAddress = this.MacAddress;
            eventObject.AddressName = this.AddressName;
            return eventObject;
        }
    }
}
