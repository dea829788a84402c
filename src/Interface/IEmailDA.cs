/*
 * Declares mail sending, with SendMail reporting the outcome as a bool.
 */
using melvoRix.BO;

namespace melvoRix.Interface
{
    public interface IEmailDA
    {
        bool SendMail(MailData mailData);
    }
}
