namespace melvoRix.BO
{
    /// <summary>
    /// The MailSettings section of the settings: the SMTP server, the sender and its credentials.
    /// </summary>
    public class MailSettings
    {
        public string Server { get; set; }
        public string SenderEmail { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
