/*
 * Collects status for a color duplex printer whose copy, fax and scan flags are fixed. Counters
 * are handed to a separate color-level engine. Supplies combine the base Ricoh SNMP list with four
 * items scraped from the device's supply web page: black and color photoconductor units, an
 * intermediate transfer unit and a fusing unit. Each scraped level comes from the pixel width of a
 * bar image in the HTML, parsed by GetValueAtRigthOf and scaled by GetStatusPercent. Each scraped
 * item is parsed in its own try block, so one failed extraction does not stop the others.
 */
using dalvaLin.Monitor.Business;
using dalvaLin.Monitor.Business.Counters;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels.Engines;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using FensaTra.SDK.Setup;
using System;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.RicohModels
{
    public class RicohAficioSPC431DN : RicohStatistics
    {
        /// <summary>
        /// Built once in the constructor from the resolved IP address; a later address change on
        /// the device object does not update it.
        /// </summary>
        private readonly string _urlSupplies;

        public RicohAficioSPC431DN(Monitor.Business.PrinterDevice printerDevice)
        {
            this.printerDevice = printerDevice;
            this._urlSupplies = $"http://{this.printerDevice.IpAddressResolved}/web/guest/en/webprinter/supply.cgi";
            AgentSDK.Log.Debug($"Reading => {this.printerDevice.Manufacturer}, {this.printerDevice.Model}, {this.printerDevice.IpAddressResolved}");
        }

        public override void GetIsCopier()
        {
            this.printerDevice.IsCopier = false;
        }
        public override void GetIsDuplex()
        {
            this.printerDevice.IsDuplex = true;
        }
        public override void GetIsColor()
        {
            this.printerDevice.IsColor = true;
        }
        public override void GetIsFax()
        {
            this.printerDevice.IsFax = false;
        }
        public override void GetIsScan()
        {
            this.printerDevice.IsScan = false;
        }
        public override void LoadCountersList()
        {
            // Counter loading is handed over entirely; the engine receives the same device object
            // and writes its counters there.
            var engine = new RicohDefaultEngineColorLevel(this.printerDevice);
            engine.LoadCountersList();
        }
        public override void LoadSuppliesList()
        {
            base.LoadSuppliesList();
            // Only the first supply whose colorant reads "other" in any case is relabelled,
            // because the loop breaks after it.
            foreach (var supply in printerDevice.SuppliesList)
            {
                if (supply.ColorantValue.ToLower().Equals("other"))
                {
                    supply.ColorantValue = "NoApply";
                    break;
                }
            }

            string content = "";
            AgentSDK.Log.Debug($"{printerDevice.Model} ({printerDevice.IpAddressResolved}) using parser web supplies loader. Url: {this._urlSupplies}");

            // A failed page request is rethrown, so the method exits with the base SNMP supplies
            // already loaded but no scraped ones.
            try
            {
                var http = new HttpInspector(this._urlSupplies);
                content = http.RequestHTML();
            }
            catch (Exception)
            {
                throw;
            }

            try
            {
                int start = 0, end = 0;
                string colorItem = string.Empty, colorItemEnd = string.Empty;

                // The page language is chosen by whether "supplies" appears anywhere in the page;
                // otherwise Portuguese markers are used for every section boundary below.
                if (content.ToLower().IndexOf("supplies") > -1)
                {
                    start = content.ToLower().IndexOf("photoconductor unit");
                    end = content.ToLower().IndexOf("others");
                    colorItem = @"black";
                    colorItemEnd = @"Color";
                }
                else
                {
                    start = content.ToLower().IndexOf("unidade fotocondutora");
                    end = content.ToLower().IndexOf("outros");
                    colorItem = @"preto";
                    colorItemEnd = @"Cor";
                }

                // A missing marker leaves IndexOf at -1, which makes Substring throw; the empty
                // catch then skips only this supply.
                var section = content.Substring(start, end - start);

                var startItem = section.ToLower().IndexOf(colorItem);
                // This end marker is matched case-sensitively on the original text, unlike the
                // lowercased start search, so only "Color" or "Cor" with that capitalisation ends
                // the black item.
                var endItem = section.IndexOf(colorItemEnd);

                var item = section.Substring(startItem, endItem - startItem);

                var startImg = item.ToLower().IndexOf("cellpadding");
                var endImg = item.ToLower().IndexOf(@"/table");

                // The bar image is taken from the first table after "cellpadding" up to "/table",
                // then trimmed to start at "img" so the width read next belongs to the image tag.
                var contentImg = item.Substring(startImg, endImg - startImg);
                contentImg = contentImg.Substring(contentImg.ToLower().IndexOf("img"));

                int width = 0;

                if (this.GetValueAtRigthOf(contentImg, @"width", ref width))
                {

                    var supply = new Supply(SupplyType.PhotoConductor);
                    supply.Description = "PhotoConductor Black";
                    supply.MaxCapacity = -2;
                    supply.ColorantValue = "Black";
                    // Example: a bar width of 120 gives 120 * 100 / 160 = 75, stored as both Level
                    // and StatusRemain.
                    supply.Level = supply.StatusRemain = this.GetStatusPercent(width);

                    Statistic.AddSupply(this.printerDevice, supply);
                }

            }
            catch
            {

            }

            try
            {
                int start = 0, end = 0;
                string colorItemEnd = string.Empty;

                if (content.ToLower().IndexOf("supplies") > -1)
                {
                    start = content.ToLower().IndexOf("photoconductor unit");
                    end = content.ToLower().IndexOf("others");
                    colorItemEnd = @"Color";
                }
                else
                {
                    start = content.ToLower().IndexOf("unidade fotocondutora");
                    end = content.ToLower().IndexOf("outros");
                    colorItemEnd = @"Cor";
                }

                var section = content.Substring(start, end - start);

                var endItem = section.IndexOf(colorItemEnd);

                // The color photoconductor item runs from the "Color"/"Cor" marker to the end of
                // the section, the part where the black item stopped.
                var item = section.Substring(endItem);

                var startImg = item.ToLower().IndexOf("cellpadding");
                var endImg = item.ToLower().IndexOf(@"/table");

                var contentImg = item.Substring(startImg, endImg - startImg);
                contentImg = contentImg.Substring(contentImg.ToLower().IndexOf("img"));

                int width = 0;

                if (this.GetValueAtRigthOf(contentImg, @"width", ref width))
                {

                    var supply = new Supply(SupplyType.PhotoConductor);
                    supply.Description = "PhotoConductor Color";
                    supply.MaxCapacity = -2;
                    supply.ColorantValue = "NoApply";
                    supply.Level = supply.StatusRemain = this.GetStatusPercent(width);

                    Statistic.AddSupply(this.printerDevice, supply);
                }

            }
            catch
            {

            }


            try
            {
                int start = 0, end = 0;
                string colorItemKeySearch = string.Empty;

                if (content.ToLower().IndexOf("supplies") > -1)
                {
                    // This section lies between "others" and "waste" (or "outros" and
                    // "embalagem"), after the photoconductor section used above.
                    start = content.ToLower().IndexOf("others");
                    end = content.ToLower().IndexOf("waste");
                    colorItemKeySearch = @"unit";
                }
                else
                {
                    start = content.ToLower().IndexOf("outros");
                    end = content.ToLower().IndexOf("embalagem");
                    colorItemKeySearch = @"unidade";
                }

                var section = content.Substring(start, end - start);
                start = section.ToLower().IndexOf(colorItemKeySearch);
                // The transfer unit item spans from the first to the last "unit"/"unidade" in the
                // section; if the word appears only once the span is empty, the "cellpadding"
                // search fails and this supply is skipped.
                end = section.ToLower().LastIndexOf(colorItemKeySearch);

                var item = section.Substring(start, end - start);

                int startImg = item.ToLower().IndexOf("cellpadding");
                int endImg = item.ToLower().IndexOf(@"/table");

                var img = item.Substring(startImg, endImg - startImg);
                img = img.Substring(img.ToLower().IndexOf("img"));

                int width = 0;

                if (this.GetValueAtRigthOf(img, @"width", ref width))
                {
                    var supply = new Supply(SupplyType.ImageTransferKit);
                    supply.Description = "Intermediate Transfer Unit";
                    supply.MaxCapacity = -2;
                    supply.ColorantValue = "NoApply";
                    supply.Level = supply.StatusRemain = this.GetStatusPercent(width);

                    Statistic.AddSupply(this.printerDevice, supply);
                }

            }
            catch
            {

            }


            try
            {
                int start = 0, end = 0;
                string colorItemKeySearch = string.Empty;

                if (content.ToLower().IndexOf("supplies") > -1)
                {
                    start = content.ToLower().IndexOf("others");
                    end = content.ToLower().IndexOf("waste");
                    colorItemKeySearch = @"unit";
                }
                else
                {
                    start = content.ToLower().IndexOf("outros");
                    end = content.ToLower().IndexOf("embalagem");
                    colorItemKeySearch = @"unidade";
                }

                var section = content.Substring(start, end - start);
                // The fusing unit item is everything from the last "unit"/"unidade" onward, the
                // tail the transfer unit block stopped before.
                start = section.ToLower().LastIndexOf(colorItemKeySearch);

                var item = section.Substring(start);

                int startImg = item.ToLower().IndexOf("cellpadding");
                int endImg = item.ToLower().IndexOf(@"/table");

                var img = item.Substring(startImg, endImg - startImg);
                img = img.Substring(img.ToLower().IndexOf("img"));

                int width = 0;

                if (this.GetValueAtRigthOf(img, @"width", ref width))
                {
                    var supply = new Supply(SupplyType.FusingUnit);
                    supply.Description = "Fusing Unit";
                    supply.MaxCapacity = -2;
                    supply.ColorantValue = "NoApply";
                    supply.Level = supply.StatusRemain = this.GetStatusPercent(width);

                    Statistic.AddSupply(this.printerDevice, supply);
                }

            }
            catch
            {

            }

        }

        /// <summary>
        /// Converts a bar width in pixels to a percentage, taking 160 pixels as full; integer
        /// division truncates, so 79 gives 49, and widths above 160 give more than 100.
        /// </summary>
        private int GetStatusPercent(int statusWidth)
        {
            try
            {
                return (statusWidth * 100) / 160;
            }
            catch
            {
                return -2;
            }
        }

        /// <summary>
        /// Finds the first whole number after the first occurrence of point in content and returns
        /// it through value, with true on success.
        /// </summary>
        private bool GetValueAtRigthOf(string content, string point, ref int value)
        {
            // The marker is lowercased and stripped of spaces, but content is searched as given,
            // so an uppercase "WIDTH" in the HTML would not match.
            point = point.ToLower().Replace(" ", string.Empty);

            if (string.IsNullOrEmpty(content))
            {
                // Empty or null content raises NullReferenceException rather than returning false;
                // in LoadSuppliesList this lands in the surrounding empty catch.
                throw new NullReferenceException("Content is not set");
            }

            if (content.Contains(point))
            {
                content = content.Substring(content.IndexOf(point) + point.Length);
                int start = -1;

                // Digits are searched through the whole remainder, not only right after the
                // marker. Example: for img src="bar.gif" width="120" height="8", the text after
                // "width" is ="120" height="8", the first digit sits at index 2 and the run read
                // next is "120".
                for (int i = 0; i < content.Length; i++)
                {
                    if (char.IsDigit(content[i]))
                    {
                        start = i;
                        break;
                    }
                }

                if (start >= 0)
                {
                    int end = 0;

                    for (; (start + end) < content.Length && char.IsDigit(content[end + start]); end++)
                    {
                    }

                    content = content.Substring(start, end);

                    // TryParse fails for a digit run too large for int; the method then returns
                    // false and leaves value unchanged.
                    if (int.TryParse(content, out start))
                    {
                        value = start;
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
