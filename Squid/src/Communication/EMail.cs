using System;
using System.Net.Mail;

namespace SolvoZo.Squid.Communication
{
    internal class EMail
    {
        /// <summary>
        /// The default mail address to send mail from. This is specified as Noise-Hub &lt;noisehub@monitor.example&gt;
        /// </summary>
        private static readonly MailAddress fromAddress = new MailAddress("noisehub@monitor.example", "Noise-Hub");
        /// <summary>
        /// The default email subject if not provided when sending a message.
        /// </summary>
        private const string subject = "Noise Monitor Alarm";

        /// <summary>
        /// Send the specified email message over a specified SMTP Server and port.
        /// </summary>
        /// <param name="mail">The email to send</param>
        /// <param name="server">String containing name of SMTP server.  Format for this parameter is &lt;hostname&gt; or &lt;ipaddress&gt;:&lt;port&gt;</param>
        /// <param name="username">The username to use for authentication with the SMTP server</param>
        /// <param name="password">The password to use for authentication with the SMTP server</param>
        public static void Send(MailMessage mail, string server, string username, string password)
        {
            mail = CheckMessage(mail);

            try
            {
                // default SMTP port = 25
                int port = 25;

                // check if user wants something other than port 25
                int colonPos = server.IndexOf(":", StringComparison.Ordinal);
                if (colonPos > 0)
                {
                    int.TryParse(server.Substring(colonPos + 1), out port);
                    server = server.Substring(0, colonPos);
                }

                using (var client = new SmtpClient(server, port))
                {
                    if (username != null && password != null)
                    {
                        client.Credentials = new System.Net.NetworkCredential(username, password);
                    }

                    client.Send(mail);
                }
            }
            catch(ArgumentException ex)
            {
                throw new SmtpException("unable to send mail", ex);
            }
            catch(InvalidOperationException ex)
            {
                throw new SmtpException("unable to send mail", ex);
            }
        }
        /// <summary>
        /// Verify that the email message contains the required elements, if not set defaults.
        /// </summary>
        /// <param name="mail">The message</param>
        /// <returns>the confirmed message</returns>
        private static MailMessage CheckMessage(MailMessage mail)
        {
            if (mail.From == null)
                mail.From = fromAddress;

            if (mail.Subject == null || mail.Subject.Length == 0)
                mail.Subject = subject;

            return mail;
        }
    }
}
