/*
 * Builds an HTML e-mail from the public properties and sends it over SMTP when Send is called. The
 * configured MailFrom sender and MailTo recipient are used when From or To is missing. Cc, Bcc and
 * Attachments are optional, and a null or empty list adds nothing.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.IO;
using Lanvatro.B2B.Ecommerce.Settings;

namespace Lanvatro.B2B.Ecommerce
{
    public class Mail
    {
        public string Subject
        {
            get;
            set;
        }

        public string Body
        {
            get;
            set;
        }

        public eMailAddress From
        {
            get;
            set;
        }

        public List<eMailAddress> To
        {
            get;
            set;
        }

        public List<eMailAddress> Cc
        {
            get;
            set;
        }

        public List<eMailAddress> Bcc
        {
            get;
            set;
        }

        public List<string> Attachments
        {
            get;
            set;
        }

        /// <summary>
        /// An address with a non-empty Name gets it as display name, otherwise only Email is used.
        /// A malformed or empty Email makes MailAddress throw FormatException before any SMTP call.
        /// </summary>
        public void Send()
        {
            MailMessage message = new MailMessage();
            message.IsBodyHtml = true;
            message.Subject = Subject;
            message.Body = Body;

            if (From != null)
                message.From = new MailAddress(From.Email, From.Name);
            else
                message.From = new MailAddress(Config.MailFrom);

            // A null or empty To list sends the message to Config.MailTo alone.
            if (To != null && To.Count > 0)
            {
                foreach (eMailAddress to in To)
                {
                    if (!String.IsNullOrEmpty(to.Name))
                        message.To.Add(new MailAddress(to.Email, to.Name));
                    else
                        message.To.Add(new MailAddress(to.Email));
                }
            }
            else
            {
                message.To.Add(new MailAddress(Config.MailTo));
            }

            if (Cc != null && Cc.Count > 0)
            {
                foreach (eMailAddress cc in Cc)
                {
                    if(!String.IsNullOrEmpty(cc.Name))
                        message.CC.Add(new MailAddress(cc.Email, cc.Name));
                    else
                        message.CC.Add(new MailAddress(cc.Email));  
                }
            }

            if (Bcc != null && Bcc.Count > 0)
            {
                foreach (eMailAddress bcc in Bcc)
                {
                    if (!String.IsNullOrEmpty(bcc.Name))
                        message.Bcc.Add(new MailAddress(bcc.Email, bcc.Name));
                    else
                        message.Bcc.Add(new MailAddress(bcc.Email));
                }
            }

            if (Attachments != null && Attachments.Count > 0)
            {
                foreach (string attachment in Attachments)
                {
                    // Paths that do not exist on disk are skipped rather than failing the send.
                    if(File.Exists(attachment))
                    message.Attachments.Add(new Attachment(attachment));
                }
            }

            // The parameterless constructor takes port and credentials from the application's mail
            // settings; only the host is set here from Config.SmtpServer.
            SmtpClient client = new SmtpClient();
            try
            {
                client.DeliveryMethod = SmtpDeliveryMethod.Network;
                client.Host = Config.SmtpServer;
                client.Send(message);
            }
            finally
            {
                // Releases the attachment files and the connection, also when the send fails.
                message.Dispose();
                client.Dispose();
            }

        }

        /// <summary>
        /// Name is optional display text; Email must be a valid address or Send throws.
        /// </summary>
        public class eMailAddress
        {
            public string Name;
            public string Email;
        }
    }
}
