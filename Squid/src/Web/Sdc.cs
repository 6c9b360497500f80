/*
 * Serves the dynamic .sdc endpoints of the built-in web server, choosing a handler by requested
 * file name and reading data from the shared Core. command.sdc connects or disconnects an
 * instrument and redirects back. level.sdc and status.sdc return plain text or a JSONP wrapper.
 * thgraph.sdc, recent.sdc and meter.sdc draw PNG images into the response. process_sms.sdc queues
 * an incoming SMS for background handling and may send a reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using System.Drawing;
using SolvoZo.Squid.Communication;
using System.Web;
using SolvoZo.Squid.GUI.Live;
using System.Threading;
using SolvoZo.Squid.GUI;
using SolvoZo.Squid.Languages;
using SolvoZo.Squid.Extra;
using System.Globalization;

namespace SolvoZo.Squid.Web
{
    class Sdc
    {
        private Core core;

        internal Sdc(Core core)
        {
            this.core = core;
        }

        /// <summary>
        /// file is matched exactly, case included; any other name gets status 404 and no body.
        /// </summary>
        internal void ProcessRequest(string file, HttpListenerRequest request, HttpListenerResponse response)
        {
            switch (file)
            {
                case "command.sdc":
                    int dest;
                    // A missing or non-numeric id leaves dest at 0, and the action still runs with
                    // that value.
                    int.TryParse(request.QueryString["id"], out dest);
                    string action = request.QueryString["action"];
                    // without a Referer header the answer goes to this site's index page
                    Uri referrer = request.UrlReferrer ?? new Uri(request.Url, "/index.aspx");
                    // Both actions redirect to /index.aspx on the referrer's host and port, and a
                    // failed connect adds its URL-encoded error text as the message query value.
                    // Any other action, including none, sends the browser back to the referrer
                    // unchanged.
                    switch (action)
                    {
                        case "Connect":
                            try
                            {
                                core.Connect(dest);
                                Thread.Sleep(5000);
                                response.Redirect("http://" + referrer.Authority + "/index.aspx");
                                ErrorLogger.Log(referrer.Host);
                                ErrorLogger.Log(referrer);
                            }
                            catch (Communication.CommunicationException e)
                            {
                                response.Redirect("http://" + referrer.Authority + "/index.aspx?message=" + HttpUtility.UrlEncode("Connect Failed: " + e.Message));
                            }
                            break;
                        case "Disconnect":
                            core.Disconnect(dest);
                            Thread.Sleep(5000);
                            response.Redirect("http://" + referrer.Authority + "/index.aspx");
                            break;
                        default:
                            response.Redirect(referrer.ToString());
                            break;
                    }
                    break;
                case "level.sdc":
                    response.StatusCode = 200;
                    response.ContentType = "text/plain";
                    response.AddHeader("Expires", DateTime.Now.ToString("R", CultureInfo.InvariantCulture));
                    // The CORS headers let pages on other origins poll this value, and an Expires
                    // of now marks each reading as already stale.
                    response.AddHeader("Access-Control-Allow-Origin", "*");
                    response.AddHeader("Access-Control-Allow-Methods", "*");
                    try
                    {
                        int id = 0;
                        int.TryParse(request.QueryString["id"], out id);
                        var callback = request.QueryString["callback"];
                        TextWriter output = new StreamWriter(response.OutputStream);
                        // A callback that fails IsCallbackName gets status 400 and an empty body.
                        // A valid callback cb wraps the reading as cb({"Level": value, "Type" :
                        // "type"}); and with no callback only the bare level is written.
                        if (callback != null && callback.Length > 0 && !IsCallbackName(callback))
                        {
                            response.StatusCode = 400;
                        }
                        else if (callback != null && callback.Length > 0)
                        {
                            output.Write(callback + "({\"Level\": ");
                            output.Write(core.GetCurrentLevel(id));
                            output.Write(", \"Type\" : \"");
                            output.Write(core.GetCurrentLevelType(id));
                            output.Write("\"});");
                        }
                        else
                        {
                            output.Write(core.GetCurrentLevel(id));
                        }
                        output.Flush();
                        output.Close();
                        output.Dispose();
                    }
                    catch (IOException)
                    {
                        response.StatusCode = 500;
                    }
                    break;
                case "status.sdc":
                    response.StatusCode = 200; // HTTP OK
                    response.ContentType = "text/plain";
                    // Status text may be cached for five seconds, unlike the level, which expires
                    // at once.
                    response.AddHeader("Expires", DateTime.Now.AddSeconds(5.0).ToString("R", CultureInfo.InvariantCulture));
                    response.AddHeader("Access-Control-Allow-Origin", "*");
                    response.AddHeader("Access-Control-Allow-Methods", "*");
                    try
                    {
                        int id = 0;
                        int.TryParse(request.QueryString["id"], out id);
                        var callback = request.QueryString["callback"];
                        TextWriter output = new StreamWriter(response.OutputStream);
                        // Same callback rules as level.sdc; the JSONP form is callback({"Message":
                        // "text"});
                        if (callback != null && callback.Length > 0 && !IsCallbackName(callback))
                        {
                            response.StatusCode = 400;
                        }
                        else if (callback != null && callback.Length > 0)
                        {
                            output.Write(callback + "({\"Message\": \"");
                            output.Write(core.GetStatusMessage(id));
                            output.Write("\"});");
                        }
                        else
                        {
                            output.Write(core.GetStatusMessage(id));
                        }
                        output.Flush();
                        output.Close();
                        output.Dispose();
                    }
                    catch (IOException)
                    {
                        response.StatusCode = 500;
                    }
                    break;
                case "thgraph.sdc":
                    response.StatusCode = 200;
                    response.ContentType = "image/png";
                    TimeHistoryGraph(request, response);
                    break;
                case "recent.sdc":
                    response.StatusCode = 200;
                    response.ContentType = "image/png";
                    response.AddHeader("Expires", DateTime.Now.AddSeconds(5.0).ToString("R", CultureInfo.InvariantCulture));
                    RecentTHGraph(request, response);
                    break;
                case "process_sms.sdc":
                    response.StatusCode = 200;
                    response.ContentType = "text/html";
                    // The 200 reply goes out with no body; the SMS itself is processed later on a
                    // pool thread.
                    ProcessIncomingSMS(request, response);
                    break;
                case "meter.sdc":
                    response.StatusCode = 200;
                    response.ContentType = "image/png";
                    response.AddHeader("Expires", DateTime.Now.AddSeconds(5.0).ToString("R", CultureInfo.InvariantCulture));
                    LiveDisplay(request, response);
                    break; 
                default:
                    response.ContentType = "text/html";
                    response.StatusCode = 404;
                    break;
            }
        }

        /// <summary>
        /// Accepts a JavaScript-style dotted name made of letters, digits, underscore, dollar and
        /// dots, not starting with a digit or dot and not ending with a dot: jQuery123.cb passes,
        /// while 1cb and cb( fail. Both callers pass only non-empty strings, which the
        /// first-character check needs.
        /// </summary>
        private static bool IsCallbackName(string callback)
        {
            if (char.IsDigit(callback[0]) || callback[0] == '.' || callback[callback.Length - 1] == '.')
            {
                return false;
            }
            foreach (char c in callback)
            {
                if (!char.IsLetterOrDigit(c) && c != '_' && c != '$' && c != '.')
                {
                    return false;
                }
            }
            return true;
        }
        #region LiveMeter

        /// <summary>
        /// Renders a 300 by 200 VU meter control off screen and writes it to the response as a PNG.
        /// The needle shows the last element of the array GetRecentTimeHistory returns for 60, and
        /// the label shows the current level type.
        /// </summary>
        private void LiveDisplay(HttpListenerRequest request, HttpListenerResponse response)
        {
            int instrument = 0;
            try
            {
                // The ?? "" turns a missing id into a FormatException rather than the
                // ArgumentNullException int.Parse throws for null, so a missing and a malformed id
                // reach the same catch; the graph handlers below use the same pattern.
                instrument = int.Parse(request.QueryString["id"] ?? "");
            }
            catch (FormatException)
            {
                response.StatusCode = 404;
                return;
            }

            try
            {
                VUMeter vuMeter = new VUMeter();
                vuMeter.Width = 300;
                vuMeter.Height = 200;
                vuMeter.Label = core.GetCurrentLevelType(instrument);
                float[] graphData = core.GetRecentTimeHistory(instrument, 60);
                vuMeter.Value = graphData[graphData.Length - 1];

                Image image = new Bitmap(300, 200);
                vuMeter.DrawToBitmap((Bitmap)image, new Rectangle(0, 0, 300, 200));
                MemoryStream ms = new MemoryStream();
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ms.WriteTo(response.OutputStream);
                image.Dispose();
                ms.Close();
                ms.Dispose();
                vuMeter.Dispose();
            }
            catch (ArgumentException)
            {
                response.StatusCode = 500;
            }
            catch (IOException)
            {
                response.StatusCode = 500;
            }
        }
        #endregion
        #region Time History

        /// <summary>
        /// Graphs stored history from start plus startTime to end plus endTime; for example,
        /// startTime 08:30 adds eight and a half hours to the start date. Any missing or unparsable
        /// part gives status 500. large=true in any letter case gives a 1400 by 800 graph,
        /// otherwise 400 by 200.
        /// </summary>
        private void TimeHistoryGraph(HttpListenerRequest request, HttpListenerResponse response)
        {
            int instrument = 0;
            DateTime start, end;
            try
            {
                instrument = int.Parse(request.QueryString["id"] ?? "");
                start = DateTime.Parse(request.QueryString["start"] ?? "");
                end = DateTime.Parse(request.QueryString["end"] ?? "");
                start = start.Add(TimeSpan.Parse(request.QueryString["startTime"] ?? ""));
                end = end.Add(TimeSpan.Parse(request.QueryString["endTime"] ?? ""));
            }
            catch (FormatException)
            {
                response.StatusCode = 500;
                return;
            }

            string param = request.QueryString["large"];

            Graph graph;

            if (param != null && param.ToUpperInvariant() == "TRUE")
            {
                graph = new Graph(1400, 800);
            }
            else
            {
                graph = new Graph(400, 200);
            }

            graph.Label.Add(core.GetCurrentLevelType(instrument));

            graph.SeriesStyle.Add(Graph.LineStyle.Line);

            Graph.Marker[] markersArray = new Graph.Marker[0];

            DateTime startDate = new DateTime(start.Ticks);
            // startDate goes by ref so LoadTimeHistory can report where the returned series
            // begins, while start keeps the requested time for trimming.
            float[] graphData = Core.LoadTimeHistory(core.MainDatabaseReadOnly, instrument, ref markersArray, ref startDate, end);

            List<Graph.Marker> markers = new List<Graph.Marker>(markersArray);

            graphData = LimitTimeHistory(graphData, startDate, ref start, ref end, markers);

            graph.StartDate = start;
            graph.Markers = markers;

            graph.DrawTo(response.OutputStream, graphData);
            graph.Dispose();
        }

        /// <summary>
        /// Cuts the series to the requested window, counting one sample per second from start, the
        /// series' first time. With a series starting at 10:00:00, a request from 10:00:30 to
        /// 10:02:00 and 300 samples, the offset is 30 and the length 90, giving samples 30 to 119.
        /// A request beginning at or before the series uses offset 0, and the length is cut back
        /// when the window runs past the data.
        /// </summary>
        private float[] LimitTimeHistory(float[] timeHistory, DateTime start, ref DateTime startDate, ref DateTime endDate, List<Graph.Marker> markers)
        {
            int startOffset;
            int length;

            //startDate "is greater than or equal" to start
            if (startDate > start)
            {
                startOffset = Convert.ToInt32(startDate.Subtract(start).TotalSeconds);
                length = Convert.ToInt32((endDate.Subtract(startDate)).TotalSeconds);
            }
            else
            {
                startOffset = 0;
                length = Convert.ToInt32(endDate.Subtract(start).TotalSeconds);
            }

            //if the end offset is more than the time history length, calculate a smaller length to compensate
            if (startOffset + length > timeHistory.Length)
            {
                length = timeHistory.Length - startOffset;
            }

            float[] data = new float[length];

            for (int i = 0; i < data.Length; i++)
            {
                data[i] = timeHistory[startOffset + i];
            }

            // Markers that both start and end before the offset are dropped. The rest are shifted
            // by the offset so they index the trimmed array, and starts before the window are
            // clamped to 0.
            markers.RemoveAll(
                delegate(Graph.Marker marker)
                {
                    return marker.Start < startOffset
                    &&
                    marker.End < startOffset;
                });

            //adjust for limited time span
            foreach (Graph.Marker marker in markers)
            {
                marker.Start = marker.Start - startOffset;

                if (marker.Start < 0)
                {
                    marker.Start = 0;
                }

                marker.End = marker.End - startOffset;
            }

            return data;
        }
        #endregion
        #region RecentTimeHistory

        /// <summary>
        /// Draws recent in-memory history of the length set in TimeHistoryLength, with the last
        /// value shown and time labels reversed. Here large must be exactly lowercase true, unlike
        /// in thgraph.sdc.
        /// </summary>
        private void RecentTHGraph(HttpListenerRequest request, HttpListenerResponse response)
        {
            int instrument = 0;
            try
            {
                instrument = int.Parse(request.QueryString["id"] ?? "");
            }
            catch (FormatException)
            {
                response.StatusCode = 404;
                return;
            }

            string param = request.QueryString["large"];

            Graph graph;
            if (param == "true")
            {
                graph = new Graph(1400, 800);
            }
            else
            {
                graph = new Graph(400, 200);
            }

            graph.Label.Add(core.GetCurrentLevelType(instrument));

            graph.SeriesStyle.Add(Graph.LineStyle.Line);

            graph.ShowLastValue = true;
            graph.ReverseTimeAxisLabels = true;

            graph.DrawTo(response.OutputStream, core.GetRecentTimeHistory(instrument, core.Settings.TimeHistoryLength));
            graph.Dispose();
        }
        #endregion
        #region Processing SMS

        /// <summary>
        /// Reads the query values on the request thread and does the work on a thread-pool thread,
        /// so the HTTP reply does not wait for instrument commands or the SMS send.
        /// </summary>
        private void ProcessIncomingSMS(HttpListenerRequest request, HttpListenerResponse response)
        {
            string sourceNumber = request.QueryString["source"];
            string destinationNumber = request.QueryString["dest"];
            string messageBody = request.QueryString["msg"];
            string messageId = request.QueryString["id"];

            ThreadPool.QueueUserWorkItem(
                new WaitCallback(delegate(object state)
                {
                    ProcessIncomingSMS(sourceNumber, destinationNumber, messageId, messageBody);
                })
            );
        }

        /// <summary>
        /// A missing query value ends processing silently. The URL-decoded body is split on CR, LF
        /// and semicolons, and each command is matched case-insensitively by prefix against the
        /// localized Language words. For example, Language.Connect followed by " A", then ";hello",
        /// connects the instrument whose IdChar is A and answers hello with the readings template.
        /// </summary>
        private void ProcessIncomingSMS(string sourceNumber, string destinationNumber, string messageId, string messageBody)
        {
            if (messageBody == null || sourceNumber == null || destinationNumber == null || messageId == null)
            {
                return;
            }

            messageBody = HttpUtility.UrlDecode(messageBody);

            string[] commands = messageBody.Split(new char[] { '\r', '\n', ';' }, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder messageBuilder = new StringBuilder();

            foreach (string command in commands)
            {
                if (command.StartsWith(Language.Connect, true, CultureInfo.CurrentCulture))
                {
                    int connectInstrument = GetInstrument(command);
                    // GetInstrument returns 0 when nothing matches, so an unmatched command does
                    // nothing; connect failures are swallowed and add nothing to the reply.
                    if (connectInstrument > 0)
                    {
                        try
                        {
                            core.Connect(connectInstrument);
                        }
                        catch (CommunicationException)
                        {
                        }
                    }
                }
                else if (command.StartsWith(Language.Calibrate, true, CultureInfo.CurrentCulture))
                {
                    int instrument = GetInstrument(command);
                    if (instrument > 0)
                    {
                    }
                }
                else if (command.StartsWith(Language.Download, true, CultureInfo.CurrentCulture))
                {
                    int downloadInstrument = GetInstrument(command);
                    if (downloadInstrument > 0)
                    {
                    }
                }
                else if (command.StartsWith(Language.Disconnect, true, CultureInfo.CurrentCulture))
                {
                    int disconnectInstrument = GetInstrument(command);
                    if (disconnectInstrument > 0)
                    {
                        core.Disconnect(disconnectInstrument);
                    }
                }
                else
                {
                    //just reply with current readings
                    try
                    {
                        // Every unrecognized command reads the Current.sms template from the
                        // templates folder beside the executable and appends it, with the current
                        // levels in place of the list marker, so two such commands append it
                        // twice. File errors are swallowed.
                        string templatePath = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + "templates" + Path.DirectorySeparatorChar + "Current.sms";
                        StreamReader input = new StreamReader(File.OpenRead(templatePath));
                        while (!input.EndOfStream)
                        {
                            string line = input.ReadLine();
                            if (line.IndexOf("<!CURRENT_LIST!>") >= 0)
                            {
                                line = line.Replace("<!CURRENT_LIST!>", core.GetCurrentLevels());
                            }
                            messageBuilder.AppendLine(line);
                        }
                        input.Close();
                    }
                    catch (IOException)
                    {
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                    catch (ArgumentException)
                    {
                    } 
                }
            }

            // A reply is sent only when some command produced text and the sender number is
            // non-empty, using the SMS account from settings; send failures are ignored.
            if (messageBuilder.Length > 0 && sourceNumber.Length > 0)
            {
                try
                {
                    SMS sms = new SMS(core.Settings.SmsUsername, core.Settings.SmsPassword);
                    sms.Send(new string[] { sourceNumber }, messageBuilder.ToString());
                }
                catch (SMSException)
                {
                }
            }
        }

        /// <summary>
        /// Uses all text after the first space: a single character must equal an instrument's
        /// IdChar, and longer text matches the first instrument whose name contains it, ignoring
        /// case. With a double space, "cmd  B" searches names for " B". Returns 0 when there is no
        /// space, the space comes first or last, or nothing matches.
        /// </summary>
        private int GetInstrument(string command)
        {
            int locationOfSpace = command.IndexOf(' ');
            if (locationOfSpace > 0 && locationOfSpace < command.Length - 1)
            {
                string idOrName = command.Substring(locationOfSpace + 1, command.Length - (locationOfSpace + 1));
                if (idOrName.Length == 1)
                {
                    foreach (SolvoZo.Squid.Data.Instrument instrument in core.AvailableInstruments)
                    {
                        if (instrument.IdChar == idOrName)
                        {
                            return instrument.Id;
                        }
                    }
                }
                else if (idOrName.Length > 1)
                {
                    foreach (SolvoZo.Squid.Data.Instrument instrument in core.AvailableInstruments)
                    {
                        if ((instrument.Name.ToUpper().IndexOf(idOrName.ToUpper())) >= 0)
                        {
                            return instrument.Id;
                        }
                    }
                }
            }

            return 0;
        }

        #endregion
    }
}
