using System.Collections.Generic;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Interfaces
{
    /// <summary>A Lexmark model that completes its supplies from a downloaded web page.</summary>
    public interface ILexmarkSupplySetter
    {
        void SetSupplies(HtmlHelper parser, List<Supply> supplies);
    }
}
