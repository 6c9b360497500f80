using System;
using System.Net;
using System.Runtime.Remoting;

namespace SolvoZo.Squid.Web
{
    /// <summary>
    /// Hands a listener's request and response to the ASP.NET application domain by reference:
    /// the page's status, headers and output go to the listener's response.
    /// </summary>
    internal class ResponseHelper : MarshalByRefObject, IDisposable
    {
        private HttpListenerRequest request;
        private HttpListenerResponse response;

        public ResponseHelper(HttpListenerRequest request, HttpListenerResponse response)
        {
            this.request = request;
            this.response = response;
        }

        public string HttpMethod
        {
            get { return request.HttpMethod; }
        }

        /// <summary>
        /// An error status the server set before the page ran (e.g. 404 for the error page) is
        /// kept.
        /// </summary>
        public void SetStatus(int code, string description)
        {
            if (response.StatusCode == 200)
            {
                response.StatusCode = code;
                response.StatusDescription = description;
            }
        }

        public void AddHeader(string name, string value)
        {
            if (String.Equals(name, "Content-Type", StringComparison.OrdinalIgnoreCase))
                response.ContentType = value;
            else if (String.Equals(name, "Location", StringComparison.OrdinalIgnoreCase))
                response.RedirectLocation = value;
            else if (!String.Equals(name, "Content-Length", StringComparison.OrdinalIgnoreCase))
                response.AddHeader(name, value);
        }

        public void Write(byte[] data, int length)
        {
            response.OutputStream.Write(data, 0, length);
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Dispose()
        {
            RemotingServices.Disconnect(this);
        }
    }
}
