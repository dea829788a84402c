#nullable disable
using System;

namespace melvoRix.Context;

/// <summary>
/// One profile row per worker, tied to the user through UserId; the names, e-mail and mobile stay in TblUser.
/// </summary>
public class TblWorkerProfile
{
    public int Id { get; set; }

    public Guid UserId { get; set; }

    public string HomePhone { get; set; }

    public string CellPhoneProvider { get; set; }

    public DateTime? Dob { get; set; }

    public string EmergencyContact { get; set; }

    public string StreetAddress { get; set; }

    public string City { get; set; }

    public string State { get; set; }

    public string Zip { get; set; }

    public Guid CreatedBy { get; set; }

    public DateTime CreatedDate { get; set; }

    public Guid? ModifiedBy { get; set; }

    public DateTime? ModifiedDate { get; set; }
}
