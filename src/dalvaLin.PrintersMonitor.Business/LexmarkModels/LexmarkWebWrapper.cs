/*
 * Downloads a device web page and hands it to a model-specific ILexmarkSupplySetter that updates
 * the supplies. The URL is http plus the stored IP and link path. It is requested with the
 * ClearHtml flag and a language cookie built from Language, which stays English unless changed.
 */
using System;
using System.Collections.Generic;
using dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers;
using dalvaLin.Monitor.Business.Supplies;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Interfaces;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Enums;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels
{
    public class LexmarkWebWrapper
    {
        protected String _ip;
        protected String _link { get; set; }
        protected ILexmarkSupplySetter _setter { get; set; }
        public LexmarkLangbar Language { get; set; }
        private bool ClearHtml { get; set; }

        public LexmarkWebWrapper(String ip, String link, ILexmarkSupplySetter setter, bool clear = true)
        {
            _ip = ip;
            _link = link;
            _setter = setter;
            ClearHtml = clear;
            Language = LexmarkLangbar.English;
        }

        public virtual List<Supply> OnSuppliesReceived(List<Supply> supplies)
        {
            HtmlHelper parser = new HtmlHelper();

            UriBuilder server = new UriBuilder();
            server.Host = _ip;
            server.Scheme = "http";
            server.Path = _link;

            // The setter runs only when Download reports success, and otherwise the supplies come
            // back unchanged. In both cases the same list object is returned, changed in place.
            if (parser.Download(server.Uri, this.ClearHtml, new System.Net.Cookie[] { HtmlHelper.CreateLangCookie(this.Language) }))
            {
                _setter.SetSupplies(parser, supplies);
            }

            return supplies;
        }

        /// <summary>
        /// Returns the first supply whose lower-cased Description contains description, or null.
        /// Only the supply side is lower-cased, so description must be lower case to match; for
        /// example, "manuten" matches "Kit de Manutenção".
        /// </summary>
        public static Supply GetTarget(List<Supply> supplies, string description)
        {
            Supply target = null;

            foreach (var supply in supplies)
            {
                if (supply.Description.ToLower().Contains(description))
                {
                    target = supply;
                    break;
                }
            }

            return target;
        }

    }
}
