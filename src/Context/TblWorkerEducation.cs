/*
 * Holds one education entry for a user, linked by UserId, with type, institution name and address,
 * degree, years completed and audit fields.
 */
#nullable disable
using System;

namespace melvoRix.Context;

public class TblWorkerEducation
{
    public int Id { get; set; }

    public Guid UserId { get; set; }

    public string EducationType { get; set; }

    public string Name { get; set; }

    public string Address { get; set; }

    /// <summary>
    /// Nullable, so the count of years completed may be left empty.
    /// </summary>
    public int? NumberOfYearsCompleted { get; set; }

    public string Degree { get; set; }

    public Guid CreatedBy { get; set; }

    public DateTime CreatedDate { get; set; }

    public Guid? ModifiedBy { get; set; }

    public DateTime? ModifiedDate { get; set; }
}
