namespace melvoRix.BO
{
    /// <summary>
    /// Sign-up input; AccountDA.Register turns it into a TblUser.
    /// </summary>
    public class RegisterModel
    {
        public int UserTypeId { get; set; }
        public string Email { get; set; }
        public string PassWord { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public string MobileNumber { get; set; }
        public bool? IsCreatedbyAdmin { get; set; }
    }
}
