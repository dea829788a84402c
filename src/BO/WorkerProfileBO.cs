namespace melvoRix.BO
{
    /// <summary>
    /// A worker's profile as one input: the user's names, e-mail and mobile beside the TblWorkerProfile columns.
    /// </summary>
    public class WorkerProfileBO
    {
        public int Id { get; set; }
        public Guid UserId { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string MobileNumber { get; set; }
        public string HomePhone { get; set; }
        public string CellPhoneProvider { get; set; }
        public DateTime? Dob { get; set; }
        public string EmergencyContact { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
    }
}
