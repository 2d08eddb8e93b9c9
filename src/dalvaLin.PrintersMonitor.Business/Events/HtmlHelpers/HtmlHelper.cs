using System;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.LexmarkModels.Enums;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers
{
    /// <summary>
    /// Holds one printer web page and reads the numbers written to the right of its labels.
    ///
    /// Content is the page as downloaded, or its cleared text after ClearAll (or Download with
    /// clearHtml): tags removed, entities decoded, lowercase, with no white space and only ASCII
    /// characters, so "Cómputo de caras del papel" becomes "cmputodecarasdelpapel" and
    /// "Total &nbsp; 1 234" becomes "total1234". Labels are cleared the same way before they are
    /// searched, so "Vida restante" and "vidarestante" find the same place.
    ///
    /// GetValueAtRigthOf searches the cleared text; GetValueAtRigthOfLastIndex and CountOccurrencys
    /// search Content as it is (ignoring case), so they can still read tag attributes such as
    /// width="80" or bgcolor="#000000", and their labels are used as written. After a successful
    /// search ValueBuffer holds the first run of digits found after the label.
    /// </summary>
    public class HtmlHelper
    {
        private static readonly Regex Tags = new Regex("<[^>]*>", RegexOptions.Compiled);
        private static readonly Regex ColorCodes = new Regex("#[0-9a-f]{6}", RegexOptions.Compiled);

        public string Content { get; set; }

        public int ValueBuffer { get; protected set; }

        public HtmlHelper()
        {
            Content = string.Empty;
        }

        public bool Download(string url)
        {
            return Download(url, false, null);
        }

        public bool Download(string url, bool clearHtml, Cookie[] cookies = null)
        {
            try
            {
                HttpInspector inspector = new HttpInspector(url, cookies);
                Content = inspector.RequestHTML() ?? string.Empty;
            }
            catch (Exception ex)
            {
                AgentSDK.Log.Debug($"Failed to download {url}: {ex.Message}");
                Content = string.Empty;
                return false;
            }

            if (clearHtml)
            {
                ClearAll();
            }

            return Content.Length > 0;
        }

        public bool Download(Uri url)
        {
            return Download(url.ToString(), false, null);
        }

        public bool Download(Uri url, bool clearHtml, Cookie[] cookies = null)
        {
            return Download(url.ToString(), clearHtml, cookies);
        }

        /// <summary>
        /// Replaces Content by its cleared text (see the class summary).
        /// </summary>
        public void ClearAll()
        {
            Content = ClearHtml(Content);
        }

        /// <summary>
        /// Finds the label in the cleared text and reads the number after it. A walker first moves
        /// the start past its marks (for example new Walk("scanner") reads the "total" of the
        /// scanner block, not the first "total" of the page); when until is given, the label must
        /// be found before that text.
        /// </summary>
        public bool GetValueAtRigthOf(string value, IStringWalker walk = null, string until = null)
        {
            string text = ClearHtml(Content);
            int start = 0;

            if (walk != null)
            {
                start = walk.Move(text, 0);
                if (start < 0)
                {
                    return false;
                }
            }

            string label = Compact(value);
            int index = text.IndexOf(label, start, StringComparison.Ordinal);
            if (index < 0)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(until))
            {
                int limit = text.IndexOf(Compact(until), start, StringComparison.Ordinal);
                if (limit > -1 && limit < index)
                {
                    return false;
                }
            }

            return ReadNumber(text, index + label.Length);
        }

        /// <summary>
        /// Reads the number after the last occurrence of the label in Content as it is.
        /// </summary>
        public bool GetValueAtRigthOfLastIndex(string value)
        {
            string text = (Content ?? string.Empty).ToLowerInvariant();
            string label = value.ToLowerInvariant();
            int index = text.LastIndexOf(label, StringComparison.Ordinal);
            if (index < 0)
            {
                return false;
            }

            return ReadNumber(text, index + label.Length);
        }

        /// <summary>
        /// Counts the filled blocks of the gauge drawn after the reference text: the colour codes
        /// that follow it are read in order while they are the block colour or the empty-block
        /// colour, and the block-colour ones are counted. Null when the reference or the gauge is
        /// not on the page.
        /// </summary>
        public int? CountOccurrencys(string reference, string colorBlock, string emptyBlock)
        {
            string text = (Content ?? string.Empty).ToLowerInvariant();
            int index = text.IndexOf(reference.ToLowerInvariant(), StringComparison.Ordinal);
            if (index < 0)
            {
                return null;
            }

            string block = colorBlock.ToLowerInvariant();
            string empty = emptyBlock.ToLowerInvariant();
            int filled = 0;
            int seen = 0;

            foreach (Match match in ColorCodes.Matches(text, index + reference.Length))
            {
                if (match.Value == block)
                {
                    filled++;
                }
                else if (match.Value != empty)
                {
                    break;
                }
                seen++;
            }

            if (seen == 0)
            {
                return null;
            }

            return filled;
        }

        /// <summary>
        /// The "lexlang" cookie that makes a Lexmark web server answer in the given language.
        /// </summary>
        public static Cookie CreateLangCookie(LexmarkLangbar language)
        {
            return new Cookie("lexlang", ((int)language).ToString());
        }

        /// <summary>
        /// Old printers send malformed reply headers. When allowed, a page whose reply the HTTP
        /// client rejects is read again without checking its headers (see HttpInspector).
        /// </summary>
        public static void SetAllowUnsafeHeaderParsing(bool enable)
        {
            HttpInspector.AllowUnsafeHeaderParsing = enable;
        }

        internal static string ClearHtml(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return string.Empty;
            }

            string text = Tags.Replace(html, string.Empty);
            text = WebUtility.HtmlDecode(text);
            return Compact(text);
        }

        /// <summary>
        /// Lowercase, no white space, ASCII only.
        /// </summary>
        internal static string Compact(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            StringBuilder builder = new StringBuilder(text.Length);
            foreach (char c in text.ToLowerInvariant())
            {
                if (c < 128 && !char.IsWhiteSpace(c) && !char.IsControl(c))
                {
                    builder.Append(c);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Skips to the first digit at or after start and reads the run of digits there into
        /// ValueBuffer.
        /// </summary>
        protected bool ReadNumber(string text, int start)
        {
            int i = start;
            while (i < text.Length && !char.IsDigit(text[i]))
            {
                i++;
            }

            int begin = i;
            while (i < text.Length && char.IsDigit(text[i]))
            {
                i++;
            }

            if (i == begin || !int.TryParse(text.Substring(begin, i - begin), out int value))
            {
                return false;
            }

            ValueBuffer = value;
            return true;
        }
    }
}
