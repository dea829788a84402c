/*
 * Carries a response code, a message and an untyped data payload.
 */
namespace melvoRix.BO
{
    public class ApiResponseBO
    {
        public string ResponseCode { get; set; }
        public string Message { get; set; }
        public object data { get; set; }
    }
}
