namespace melvoRix.Context;

/// <summary>
/// TblUser
/// </summary>
public class TblUser
{
    ///<summary>
    /// Id
    ///</summary> 
    public Guid Id { get; set; }

    ///<summary>
    /// UserTypeId
    ///</summary> 
    public int UserTypeId { get; set; }

    ///<summary>
    /// Email
    ///</summary> 
    public string Email { get; set; }

    ///<summary>
    /// FirstName
    ///</summary> 
    public string FirstName { get; set; }

    ///<summary>
    /// LastName
    ///</summary> 
    public string LastName { get; set; }

    ///<summary>
    /// MiddleName
    ///</summary> 
    public string MiddleName { get; set; }

    ///<summary>
    /// MobileNumber
    ///</summary> 
    public string MobileNumber { get; set; }

    ///<summary>
    /// PassWordHash
    ///</summary> 
    public string PassWordHash { get; set; }

    ///<summary>
    /// IsCreatedByAdmin
    ///</summary> 
    public bool? IsCreatedByAdmin { get; set; }

    ///<summary>
    /// IsApproved
    ///</summary> 
    public bool IsApproved { get; set; }

    ///<summary>
    /// CreatedBy
    ///</summary> 
    public Guid CreatedBy { get; set; }

    ///<summary>
    /// CreatedDate
    ///</summary> 
    public DateTime CreatedDate { get; }

    ///<summary>
    /// ModifiedBy
    ///</summary> 
    public Guid? ModifiedBy { get; set; }

    ///<summary>
    /// ModifiedDate
    ///</summary> 
    public DateTime? ModifiedDate { get; set; }

}
