/*
 * Plain data holder for one maintenance record: an id, a tag, a length byte and a content byte
 * array, each freely settable, with nothing tying Length to the size of Content.
 */
namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.BrotherModels.Engines
{
    public class InfoMaintenanceItem
    {

        private byte _id;
        private byte _tag;
        private byte _length;
        private byte[] _content;


        public InfoMaintenanceItem()
        {

        }

        public byte[] Content { get => _content; set => _content = value; }
        public byte Length { get => _length; set => _length = value; }
        public byte ID { get => _id; set => _id = value; }
        public byte Tag { get => _tag; set => _tag = value; }
    }
}
