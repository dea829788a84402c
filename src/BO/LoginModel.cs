/*
 * Holds the email and password that Login receives.
 */
namespace melvoRix.BO
{
    public class LoginModel
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
