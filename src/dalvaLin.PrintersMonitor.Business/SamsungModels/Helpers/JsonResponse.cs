/*
 * Fetches a page from a printer's web server over a raw TCP socket on port 80 and parses the body
 * into Itens. The constructor calls GetJson, removes the HTTP headers and a four-character tail,
 * and then parses the body only if it is wrapped in braces. In that case GetLine splits it into
 * lines, and each non-empty line goes through JsonObject.Parse. The index and name lookups forward
 * to Itens. The parameterless constructor leaves Itens null.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Helpers
{
    [System.Diagnostics.DebuggerDisplay("Count: {Itens.Count}")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class JsonResponse
    {
        private IPAddress IpAddress
        {
            get;
            set;
        }
        public JsonObjectCollection Itens
        {
            get;
            set;
        }
        public string Response
        {
            get;
            set;
        }
        private string Content
        {
            get;
            set;
        }
        public JsonResponse()
        {
        }

        public JsonResponse(IPAddress iPAddress, string link)
        {
            Itens = new JsonObjectCollection();
            this.IpAddress = iPAddress;
            this.Response = this.GetJson(iPAddress, link);
            if (this.Response != null)
            {
                // Every occurrence of false in the raw response becomes 0, including any in the
                // headers.
                this.Response = this.Response.Replace("false", "0");
                // Removes everything up to and including the blank line that ends the headers. If
                // there is no blank line, IndexOf returns -1, and the +4 removes only the first
                // three characters.
                this.Content = Response.Remove(0, (Response.IndexOf("\r\n\r\n")) + 4);
                // The last four characters are cut off. A body shorter than four characters is
                // kept whole.
                if (this.Content.Length >= 4)
                    this.Content = this.Content.Remove(this.Content.Length - 4, 4);
                if (this.Content.Length > 0 && this.Content[0] == '{' && this.Content[Content.Length - 1] == '}')
                {
                    List<string> lines = new List<string>();
                    string linech = "";
                    int n = 0;
                    // Reading stops at a line that is exactly "}". GetLine keeps returning ""
                    // past the end of the text, so reading also stops once every line has been
                    // read.
                    int lineCount = this.Content.Split('\n').Length;
                    while (linech != "}" && n < lineCount)
                    {
                        linech = GetLine(this.Content, n);
                        if (!string.IsNullOrEmpty(linech))
                            lines.Add(linech);
                        n++;
                    }
                    foreach (string s in lines)
                    {
                        // Each line is parsed on its own, and a line for which Parse returns null
                        // is skipped.
                        JsonObject obj = JsonObject.Parse(s);
                        if (obj != null)
                            Itens.Add(obj);
                    }
                }
            }
        }




        /// <summary>
        /// Builds the request by hand and sends Connection: close so the printer ends the stream.
        /// Returns the whole raw response with its headers, or null if sending or receiving throws.
        /// A failure in Connect is outside the try and reaches the caller.
        /// </summary>
        public string GetJson(IPAddress address, string link)
        {
            var response = "";
            response += "GET " + link + " HTTP/1.1" + "\r\n";
            response += "Accept: */*" + "\r\n";
            response += "Accept-Language: pt-br" + "\r\n";
            response += "Referer: http://" + address.ToString() + "/sws/index.html" + "\r\n";
            response += "Accept-Encoding: identity" + "\r\n";
            response += "User-Agent: Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; Trident/5.0)" + "\r\n";
            response += "Host: " + address.ToString() + "\r\n";
            response += "Connection: close" + "\r\n";
            response += "Cookie: language=bp; xuser=SWS2.0" + "\r\n\r\n";

            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // A single Receive waits at most 10 seconds. A timeout throws, and the method then
            // returns null.
            socket.ReceiveTimeout = 10000;
            IPEndPoint iPEndPoint = new IPEndPoint(address, 80);
            socket.Connect(iPEndPoint);

            try
            {
                byte[] buffer = Encoding.ASCII.GetBytes(response);
                socket.Send(buffer, buffer.Length, SocketFlags.None);

                byte[] content = new byte[256];
                string final = "";
                int p = 0;
                // Reads 256-byte chunks until Receive returns 0, which happens when the printer
                // closes the connection.
                do
                {
                    p = socket.Receive(content, content.Length, SocketFlags.None);
                    final += Encoding.ASCII.GetString(content, 0, p);
                } while (p > 0);
                return final;
            }
            catch
            {
                return null;
            }
            finally
            {
                if (socket.Connected)
                    socket.Close();
            }
        }

        private string GetLine(string str, int line)
        {
            string lineText = "";
            int n = 0;
            for (; line > 0 && n < str.Length; n++)
            {
                if (str[n] == '\n')
                    line--;
            }
            for (; n < str.Length && str[n] != '\n'; n++)
            {
                lineText += str[n];
            }
            while (lineText.Contains("\r"))
            {
                lineText = lineText.Remove(lineText.IndexOf('\r'), 1);
            }
            while (lineText.Contains("\t"))
            {
                lineText = lineText.Remove(lineText.IndexOf('\t'), 1);
            }

            return lineText;
        }

        public bool Contains(string name)
        {
            return this.Itens[name] != null;
        }

        public JsonObject this[int index]
        {
            get
            {
                return this.Itens[index];
            }
            set
            {
                this.Itens[index] = value;
            }
        }

        public JsonObject this[string name]
        {
            get
            {
                return this.Itens[name];
            }
            set
            {
                this.Itens[name] = value;
            }
        }
    }
}
