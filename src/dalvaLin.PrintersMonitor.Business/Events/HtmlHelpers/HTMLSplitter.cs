using System;
using System.Collections.Generic;
using System.Net;
using FensaTra.SDK.Setup;

namespace dalvaLin.PrintersMonitor.Business.Events.HtmlHelpers
{
    /// <summary>
    /// Splits a page into pieces at the '|' marks the caller put in it (for example after every
    /// '>'), and reads the numbers of the pieces that follow a label, in page order.
    /// </summary>
    public class HTMLSplitter
    {
        private readonly List<string> _pieces = new List<string>();

        public string Content { get; set; }

        public HTMLSplitter()
        {
            Content = string.Empty;
        }

        /// <summary>
        /// With doRegisterTags each tag is kept as a piece of its own, so a piece such as
        /// "1234&lt;/td&gt;" gives the text "1234" and the tag "&lt;/td&gt;".
        /// </summary>
        public HTMLSplitter(string content, bool doRegisterTags)
        {
            Content = content ?? string.Empty;
            foreach (string piece in Content.Split('|'))
            {
                if (!doRegisterTags)
                {
                    _pieces.Add(piece);
                    continue;
                }

                int position = 0;
                while (position < piece.Length)
                {
                    int open = piece.IndexOf('<', position);
                    if (open < 0)
                    {
                        _pieces.Add(piece.Substring(position));
                        break;
                    }
                    if (open > position)
                    {
                        _pieces.Add(piece.Substring(position, open - position));
                    }
                    int close = piece.IndexOf('>', open);
                    if (close < 0)
                    {
                        _pieces.Add(piece.Substring(open));
                        break;
                    }
                    _pieces.Add(piece.Substring(open, close - open + 1));
                    position = close + 1;
                }
            }
        }

        public bool Download(Uri url, bool forcePost, Cookie[] cookies)
        {
            try
            {
                HttpInspector inspector = new HttpInspector(url.ToString(), cookies) { ForcePost = forcePost };
                Content = inspector.RequestHTML() ?? string.Empty;
            }
            catch (Exception ex)
            {
                AgentSDK.Log.Debug($"Failed to download {url}: {ex.Message}");
                Content = string.Empty;
                return false;
            }

            return Content.Length > 0;
        }

        /// <summary>
        /// The whole numbers of the text pieces after the first piece holding the reference
        /// (case-insensitive). False when the reference is missing or no number follows it.
        /// </summary>
        public bool GetPassBuffer(string reference, out int[] passBuffer)
        {
            List<int> values = new List<int>();
            int start = _pieces.FindIndex(p => !p.StartsWith("<") && p.Contains(reference, StringComparison.OrdinalIgnoreCase));

            if (start > -1)
            {
                for (int i = start + 1; i < _pieces.Count; i++)
                {
                    string piece = _pieces[i];
                    if (piece.StartsWith("<"))
                    {
                        continue;
                    }
                    int tag = piece.IndexOf('<');
                    string text = (tag > -1 ? piece.Substring(0, tag) : piece).Trim();
                    if (int.TryParse(text, out int value))
                    {
                        values.Add(value);
                    }
                }
            }

            passBuffer = values.ToArray();
            return passBuffer.Length > 0;
        }
    }
}
