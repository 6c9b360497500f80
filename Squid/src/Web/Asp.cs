using System;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace SolvoZo.Squid.Web
{
    /// <summary>
    /// Runs the .aspx pages of the web folder with the ASP.NET runtime, in the application domain
    /// that ApplicationHost makes for that folder.
    /// </summary>
    internal class Asp : MarshalByRefObject
    {
        /// <summary>
        /// Makes the ASP.NET application for the folder; the program's assembly is copied into its
        /// bin folder so that the application domain can load this class.
        /// </summary>
        public static Asp Create(string virtualPath, string localPath)
        {
            string bin = Path.Combine(localPath, "bin");
            Directory.CreateDirectory(bin);
            string assembly = typeof(Asp).Assembly.Location;
            File.Copy(assembly, Path.Combine(bin, Path.GetFileName(assembly)), true);
            return (Asp)ApplicationHost.CreateApplicationHost(typeof(Asp), virtualPath, localPath);
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Runs the page (a path in the web folder, or a file of it) with the query string and
        /// returns once its whole answer has been handed to the helper.
        /// </summary>
        public void ProcessRequest(string page, string query, ResponseHelper helper)
        {
            string root = HttpRuntime.AppDomainAppPath;
            if (page.StartsWith(root, StringComparison.Ordinal))
            {
                page = page.Substring(root.Length);
            }
            Request request = new Request(page.TrimStart('/'), query, helper);
            HttpRuntime.ProcessRequest(request);
            request.Done.WaitOne();
        }

        /// <summary>
        /// Passes the page's answer on to the helper.
        /// </summary>
        private class Request : SimpleWorkerRequest
        {
            private ResponseHelper helper;
            public readonly ManualResetEvent Done = new ManualResetEvent(false);

            public Request(string page, string query, ResponseHelper helper)
                : base(page, query, TextWriter.Null)
            {
                this.helper = helper;
            }

            public override string GetHttpVerbName()
            {
                return helper.HttpMethod;
            }

            public override void SendStatus(int statusCode, string statusDescription)
            {
                helper.SetStatus(statusCode, statusDescription);
            }

            public override void SendKnownResponseHeader(int index, string value)
            {
                helper.AddHeader(GetKnownResponseHeaderName(index), value);
            }

            public override void SendUnknownResponseHeader(string name, string value)
            {
                helper.AddHeader(name, value);
            }

            public override void SendResponseFromMemory(byte[] data, int length)
            {
                helper.Write(data, length);
            }

            public override void EndOfRequest()
            {
                Done.Set();
            }
        }
    }
}
