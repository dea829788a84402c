namespace melvoRix.BO
{
    /// <summary>
    /// One plain-text mail for EmailDA.SendMail: the recipient, the subject and the body.
    /// </summary>
    public class MailData
    {
        public string EmailId { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
