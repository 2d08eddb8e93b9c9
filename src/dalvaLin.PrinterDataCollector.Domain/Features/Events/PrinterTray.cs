/*
 * Tray description made of numeric media and capacity fields plus descriptive strings. The
 * constructor sets every string property to empty so none starts null, while the numeric fields
 * start at 0.
 */
namespace dalvaLin.PrinterDataCollector.Domain.Features.Events
{
    public class PrinterTray
    {
        public int Type { get; set; }
        public int DimUnit { get; set; }
        public int MediaDimFeedDirDeclared { get; set; }
        public int MediaDimXFeedDirDeclared { get; set; }
        public int MediaDimFeedDirChosen { get; set; }
        public int MediaDimXFeedDirChosen { get; set; }
        public int CapacityUnit { get; set; }
        public int MaxCapacity { get; set; }
        public int CurrentLevel { get; set; }
        public int Status { get; set; }
        public string MediaName { get; set; }
        public string Name { get; set; }
        public string VendorName { get; set; }
        public string Model { get; set; }
        public string Version { get; set; }
        public string SerialNumber { get; set; }
        public string Description { get; set; }
        public int Security { get; set; }
        public int MediaWeight { get; set; }
        public string MediaType { get; set; }
        public string MediaColor { get; set; }
        public int MediaFormParts { get; set; }
        public string CurrentStatusOID { get; set; }

        public PrinterTray()
        {
            MediaName = string.Empty;
            Name = string.Empty;
            VendorName = string.Empty;
            Model = string.Empty;
            Version = string.Empty;
            SerialNumber = string.Empty;
            Description = string.Empty;
            MediaType = string.Empty;
            MediaColor = string.Empty;
            CurrentStatusOID = string.Empty;
        }

        /// <summary>
        /// Decides only from CurrentLevel. The values 0, -1 and -2 give false, and every other
        /// value gives true: for example, 250 gives true and -3 also gives true. A newly
        /// constructed tray has CurrentLevel 0, so it returns false until a level is assigned.
        /// </summary>
        public bool HasNoPaper()
        {
            if (CurrentLevel == 0 || CurrentLevel == -2 || CurrentLevel == -1)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
