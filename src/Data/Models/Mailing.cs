/*
 * Sends one UTF-8 HTML mail through the SMTP server, port, SSL flag and account read from
 * AppGlobalModel.Instance on each call, reporting failure through the return value and error text
 * instead of throwing.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace NORLENIA.Data.Models
{
    /// <summary>
    /// Sends HTML mail through the mail server of the site settings.
    /// </summary>
    public class Mailing
    {
        /// <summary>
        /// Returns false with the error text when the mail could not be sent.
        /// </summary>
        public bool SendMail(string to, string displayName, string subject, string htmlBody, ref string error)
        {
            // Read before the try, so a failure while loading settings reaches the caller rather
            // than the error text.
            var settings = AppGlobalModel.Instance;
            try
            {
                using (var message = new MailMessage())
                using (var client = new SmtpClient(settings.MailServer, settings.MailPort))
                {
                    // The sender address is always the MailFrom setting; displayName only labels
                    // it.
                    message.From = new MailAddress(settings.MailFrom, displayName, Encoding.UTF8);
                    message.To.Add(to);
                    message.Subject = subject;
                    message.SubjectEncoding = Encoding.UTF8;
                    message.Body = htmlBody;
                    message.BodyEncoding = Encoding.UTF8;
                    message.IsBodyHtml = true;
                    client.EnableSsl = settings.MailEnableSsl;
                    // With no MailUser, no credentials are set on the client.
                    if (!string.IsNullOrEmpty(settings.MailUser))
                        client.Credentials = new NetworkCredential(settings.MailUser, settings.MailPassword);
                    client.Send(message);
                }
                // Cleared on success, since a ref argument brings the caller's earlier text in.
                error = "";
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }
    }
}
