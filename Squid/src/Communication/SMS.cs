using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;

namespace SolvoZo.Squid.Communication
{
    /// <summary>
    /// Sends text messages through the SMS gateway of the settings (SMSGateway): one HTTP POST
    /// a number, with the account's username and password, answered "OK" by the gateway.
    /// </summary>
    internal class SMS
    {
        private string username;
        private string password;

        /// <summary>
        /// The gateway's address; Core sets it from the settings.
        /// </summary>
        internal static string Gateway;

        public SMS(string username, string password)
        {
            this.username = username;
            this.password = password;
        }

        /// <exception cref="SMSException">The gateway could not be reached or refused a message.</exception>
        public void Send(string[] numbers, string text)
        {
            if (String.IsNullOrEmpty(Gateway))
            {
                throw new SMSException("no SMS gateway set");
            }
            foreach (string number in numbers)
            {
                NameValueCollection message = new NameValueCollection();
                message["username"] = username;
                message["password"] = password;
                message["to"] = number;
                message["text"] = text;
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        string answer = Encoding.UTF8.GetString(client.UploadValues(Gateway, message));
                        if (answer.Trim() != "OK")
                        {
                            throw new SMSException("SMS gateway refused the message: " + answer);
                        }
                    }
                }
                catch (WebException ex)
                {
                    throw new SMSException("cannot reach the SMS gateway", ex);
                }
            }
        }
    }

    /// <summary>
    /// A text message could not be sent.
    /// </summary>
    [Serializable]
    internal class SMSException : Exception
    {
        public SMSException(string message)
            : base(message)
        {
        }

        public SMSException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
