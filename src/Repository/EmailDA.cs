/*
 * Sends one plain-text email over SMTP with settings bound from configuration, and reports the
 * outcome as a bool instead of throwing. Failures while building the message and failures while
 * connecting or sending are caught separately but handled alike. In both cases the error is logged
 * with the recipient and false is returned.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Net;
using System.Net.Mail;
using melvoRix.BO;
using melvoRix.Interface;

namespace melvoRix.Repository
{
    public class EmailDA : IEmailDA
    {
        private readonly MailSettings _mailSettings;
        private readonly ILogger<EmailDA> _logger;

        public EmailDA(IOptions<MailSettings> mailSettingsOptions, ILogger<EmailDA> logger)
        {
            _mailSettings = mailSettingsOptions.Value;
            _logger = logger;
        }

        public bool SendMail(MailData mailData)
        {
            try
            {
                // The sender comes from settings and the recipient from mailData; the MailMessage
                // constructor rejects a null or malformed address, which lands in the outer catch.
                using (MailMessage mail = new MailMessage(_mailSettings.SenderEmail, mailData.EmailId))
                {
                    mail.Subject = mailData.Subject;
                    mail.Body = mailData.Body;
                    mail.IsBodyHtml = false;

                    using (SmtpClient smtp = new SmtpClient())
                    {
                        try
                        {
                            smtp.Host = _mailSettings.Server;
                            smtp.EnableSsl = true;
                            NetworkCredential NetworkCred = new NetworkCredential(_mailSettings.UserName, _mailSettings.Password);
                            smtp.UseDefaultCredentials = false;
                            smtp.Credentials = NetworkCred;
                            // Port 587 and SSL are fixed in code; only the host and credentials
                            // come from settings.
                            smtp.Port = 587;
                            // Send blocks until the server accepts the message or an exception is
                            // thrown.
                            smtp.Send(mail);
                            return true;


                        }
                        catch (Exception ex2)
                        {
                            _logger.LogError(ex2, "The mail to {EmailId} could not be sent", mailData.EmailId);
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "The mail to {EmailId} could not be sent", mailData.EmailId);
                return false;
            }
        }

    }
}
