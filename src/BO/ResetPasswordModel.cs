/*
 * Holds an email and the new password that ResetPassword receives.
 */
namespace melvoRix.BO
{
    public class ResetPasswordModel
    {
        public string Email { get; set; }
        public string NewPassword { get; set; }
    }
}
