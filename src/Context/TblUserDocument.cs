/*
 * Holds one stored document record for a user, with its name, path, number, optional expiry and
 * creation and modification audit fields.
 */
#nullable disable
using System;

namespace melvoRix.Context;

public class TblUserDocument
{
    public int Id { get; set; }

    public Guid UserId { get; set; }

    public string DocumentName { get; set; }

    public string DocumentPath { get; set; }

    public string DocumentNumber { get; set; }

    /// <summary>
    /// Nullable, so a document can be stored without an expiry date.
    /// </summary>
    public DateTime? DocumentExpiry { get; set; }

    public Guid CreatedBy { get; set; }

    public DateTime CreatedDate { get; set; }

    public Guid? ModifiedBy { get; set; }

    public DateTime? ModifiedDate { get; set; }
}
