#nullable disable
using System;

namespace melvoRix.Context;

/// <summary>
/// One row per past job of a worker; several rows may share a UserId.
/// </summary>
public class TblWorkerWorkHistory
{
    public int Id { get; set; }

    public Guid UserId { get; set; }

    public string FacilityName { get; set; }

    public string Name { get; set; }

    public string Address { get; set; }

    public string Phone { get; set; }

    public string Position { get; set; }

    public Guid CreatedBy { get; set; }

    public DateTime CreatedDate { get; set; }

    public Guid? ModifiedBy { get; set; }

    public DateTime? ModifiedDate { get; set; }
}
