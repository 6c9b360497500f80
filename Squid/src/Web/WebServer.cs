/*
 * Answers HTTP requests from a folder of installed pages and from generated content. When the
 * "www" folder is missing, the constructor returns before creating anything, so Start and Stop
 * then do nothing. Start launches a named thread that begins one asynchronous accept at a time and
 * waits for it to complete. Each accepted request goes to ProcessRequest, which splits the URL
 * into a folder and a file name. It then dispatches by extension to the ASP, KML or SDC processor,
 * to a static file, or to an image lookup. Responses with status 403, 404 or 500 get an error
 * page.
 */
using System;
using System.IO;
using System.Collections;
using System.Threading;
using System.Net;
using System.Windows.Forms;

using SolvoZo.Squid.Extra;
using SolvoZo.Squid.Resources;

namespace SolvoZo.Squid.Web
{
    /// <summary>
    /// Web server serving local pages and generated content.
    /// </summary>
    internal class WebServer
    {
        /// <summary>
        /// Path to where the web pages are installed.
        /// </summary>
        public static readonly string LOCAL_PATH = Application.StartupPath + Path.DirectorySeparatorChar + "www" + Path.DirectorySeparatorChar;
        /// <summary>
        /// The root path relative to the ip of the webserver. eg: http://0.0.0.0:80/
        /// </summary>
        private const string PATH = "/";
        /// <summary>
        /// Sent as the Server header on every response.
        /// </summary>
        private const string SERVER = "SolvoZo NoiseHub-WebServer";

        /// <summary>
        /// Stays null when the page folder is missing, which Start and Stop check.
        /// </summary>
        private HttpListener listener;
        /// <summary>
        /// Set by Start and cleared by Stop; Run loops while it is true.
        /// </summary>
        private bool running;
        private Kml kmlProcessor;
        private Asp aspProcessor;
        private Sdc sdcProcessor;
        private Thread thread;
        /// <summary>
        /// Base URL handed to the KML processor. The listener itself binds to every host name on
        /// the port.
        /// </summary>
        private string hostpath;
        /// <summary>
        /// Maps an extension, including its dot, to a content type. Lookup is case-sensitive, so
        /// ".PNG" falls back to text/plain.
        /// </summary>
        private Hashtable mimeTypes;
        
        private Core core;

        /// <summary>
        /// Creates a new instance of the web server.
        /// </summary>
        /// <param name="core">The main program core class.</param>
        /// <param name="hostname">The hostname or ip address that the web server is hosted.</param>
        /// <param name="port">The port on the host where the web server will listen.</param>
        public WebServer(Core core, string hostname, int port)
        {
            // Returning here leaves every field null, including core and the processors.
            if (!Directory.Exists(LOCAL_PATH))
            {
                Console.WriteLine("Web Server not Installed");
                return;
            }

            this.core = core;
            mimeTypes = new Hashtable();
            mimeTypes.Add(".html", "text/html");
            mimeTypes.Add(".xml", "text/xml");
            mimeTypes.Add(".png", "image/png");
            mimeTypes.Add(".jpg", "image/jpg");
            mimeTypes.Add(".dae", "text/xml");
            mimeTypes.Add(".css", "text/css");
            mimeTypes.Add(".js", "text/javascript");


            if (hostname == null || hostname.Length == 0)
            {
                hostpath = "http://localhost:" + port + "/";
            }
            else
            {
                hostpath = "http://" + hostname + ":" + port + "/";
            }
            
            listener = new HttpListener();
            kmlProcessor = Kml.Create(core, hostpath);
            aspProcessor = Asp.Create(PATH, LOCAL_PATH);
            sdcProcessor = new Sdc(core);

            listener.AuthenticationSchemes = AuthenticationSchemes.Anonymous;
            listener.Prefixes.Add("http://+:" + port + "/");
        }

        public Asp AspProcessor
        {
            get { return aspProcessor; }
        }

        /// <summary>
        /// Start the web server.
        /// </summary>
        public void Start()
        {
            try
            {
                if (listener != null)
                {
                    // If the port is taken, this throws before running is set or the thread
                    // starts, and the failure is reported to core instead.
                    listener.Start();
                    running = true;

                    thread = new Thread(Run);
                    thread.Name = "Web Server";
                    thread.Start();
                }
            }
            // HttpListenerException, or SocketException under Mono
            catch (System.ComponentModel.Win32Exception ex)
            {
                ErrorLogger.Log(ex);
                core.AddSystemError("Web Server not Running. Port in use.");
            }
            catch (ObjectDisposedException) { }
        }
        /// <summary>
        /// Stop the web server.
        /// </summary>
        public void Stop()
        {
            if (listener != null)
            {
                try
                {
                    // Stopping the listener ends the pending accept. With running cleared below,
                    // Run's loop exits instead of starting another accept.
                    listener.Stop();
                }
                catch (ObjectDisposedException) { }
            }

            running = false;
        }

        private void Run()
        {
            // Each pass begins a single accept and blocks until it completes, so this thread has
            // at most one accept pending. Any exception is swallowed, and the loop tries again
            // while running is true.
            while (running)
            {
                try
                {
                    AsyncCallback callback = ProcessRequest;
                    IAsyncResult result = listener.BeginGetContext(callback, null);
                    result.AsyncWaitHandle.WaitOne();
                }
                catch (Exception) { }
            }
        }

        private void ProcessRequest(IAsyncResult result)
        {
            // Declared outside the try so the catch block can still answer with status 500.
            HttpListenerResponse response = null;
            try
            {
                HttpListenerContext context = listener.EndGetContext(result);
                HttpListenerRequest request = context.Request;
                response = context.Response;
                response.AddHeader(HttpResponseHeader.Server.ToString(), SERVER);
                string path = "";
                string filename = "";

                string query = request.Url.Query;
                if (query.StartsWith("?"))
                    query = query.Substring(1);
                // Splits at the last slash: "/maps/site/view.kml" gives path "maps/site/" and
                // filename "view.kml". For "/" both path and filename are empty.
                string input = request.Url.AbsolutePath.Substring(1);
                if (input.LastIndexOf('/') >= 0)
                {
                    path = input.Substring(0, input.LastIndexOf('/')) + '/';
                    filename = input.Substring(input.LastIndexOf('/') + 1, input.Length - (input.LastIndexOf('/') + 1));
                }
                else
                {
                    path = "";
                    filename = input;
                }

                // AbsolutePath keeps URL escapes, and only %20 is turned back into a space here.
                filename = filename.Replace("%20", " ");
                // An empty name means a folder was requested. It redirects to index.html, or
                // failing that to index.aspx; otherwise the request gets 403.
                if (filename.Length == 0)
                {
                    if (File.Exists(LOCAL_PATH + path + "index.html"))
                    {
                        response.Redirect(path + "index.html");
                    }
                    else if (File.Exists(LOCAL_PATH + path + "index.aspx"))
                    {
                        response.Redirect(path + "index.aspx");
                    }
                    else
                    {
                        response.StatusCode = 403;
                    }
                }
                else if (filename.EndsWith(".aspx")) // ASP.NET
                {
                    if (aspProcessor == null)
                    {
                        response.StatusCode = 404;
                    }
                    else
                    {
                        ResponseHelper responseHelper = new ResponseHelper(request, response);
                        aspProcessor.ProcessRequest(path + filename, query, responseHelper);
                        // The ASP branch closes the response itself and returns, so the error-page
                        // step below is skipped.
                        response.Close();
                        responseHelper.Dispose();
                        return;
                    }
                }
                else if (filename.EndsWith(".kml")) // Google Earth
                {
                    if (kmlProcessor == null)
                    {
                        response.StatusCode = 404;
                    }
                    else
                    {
                        kmlProcessor.ProcessRequest(filename, query, response);
                    }
                }
                else if (filename.EndsWith(".sdc")) // FieldMaster
                {
                    sdcProcessor.ProcessRequest(filename, request, response);
                }
                else if(File.Exists(LOCAL_PATH + path + filename))
                {
                    string file = LOCAL_PATH + path + filename;
                    response.StatusCode = 200;
                    response.ContentType = GetContentType(file);                    
                    byte[] content = File.ReadAllBytes(file);
                    response.OutputStream.Write(content, 0, content.Length);
                    response.OutputStream.Flush();
                }
                else if (filename.EndsWith(".png") ) // ImageManager Query
                {
                    response.StatusCode = 200;
                    response.ContentType = "image/png";
                    // The name minus ".png" is the image id; "42.png" gives "42".
                    string id = filename.Substring(0, filename.Length - 4);
                    byte[] content = File.ReadAllBytes(ImageManager.GetPath(id));
                    response.OutputStream.Write(content, 0, content.Length);
                    response.OutputStream.Flush();
                }
                else
                {
                    response.StatusCode = 404;
                }

                // The status code set above stays on the response. Only the body is replaced by
                // the error page: static error.html without an ASP processor, or error.aspx with
                // one.
                if (response.StatusCode == 403 || response.StatusCode == 404 || response.StatusCode == 500)
                {
                    if (aspProcessor == null)
                    {
                        byte[] content = File.ReadAllBytes(LOCAL_PATH + "error.html");
                        response.OutputStream.Write(content, 0, content.Length);
                        response.OutputStream.Flush();
                    }
                    else
                    {
                        ResponseHelper responseHelper = new ResponseHelper(request, response);
                        aspProcessor.ProcessRequest(LOCAL_PATH + "error.aspx", query, responseHelper);
                        response.Close();
                        responseHelper.Dispose();
                        return;
                    }
                }

                response.Close();
            }
            catch (Exception ex)
            {
                // Logs the error, then tries to send 500. If the response can no longer be changed
                // or closed, Abort drops the connection.
                ErrorLogger.Log(ex, "web server");
                // the request is answered, so the client is not left waiting
                if (response != null)
                {
                    try
                    {
                        response.StatusCode = 500;
                        response.Close();
                    }
                    catch (Exception)
                    {
                        response.Abort();
                    }
                }
            }
        }
        /// <summary>
        /// Takes the extension from the last dot, so "style.css" gives ".css" and then "text/css".
        /// A name with no dot makes Substring throw ArgumentOutOfRangeException, a kind of
        /// ArgumentException. An unknown extension makes ToString throw on null. Both fall back to
        /// text/plain.
        /// </summary>
        private string GetContentType(string file)
        {
            try
            {
                string ext = file.Substring(file.LastIndexOf('.'), file.Length - file.LastIndexOf('.'));
                return mimeTypes[ext].ToString();
            }
            catch (ArgumentException) { }
            catch (NullReferenceException) { }

            return "text/plain";
        }
    }
}
