namespace melvoRix.Context;

/// <summary>
/// TblUserBankDetail
/// </summary>
public class TblUserBankDetail
{
    ///<summary>
    /// Id
    ///</summary> 
    public int Id { get; set; }

    ///<summary>
    /// UserId
    ///</summary> 
    public Guid UserId { get; set; }

    ///<summary>
    /// BankName
    ///</summary> 
    public string BankName { get; set; }

    ///<summary>
    /// AccountType
    ///</summary> 
    public string AccountType { get; set; }

    ///<summary>
    /// AccountNumber
    ///</summary> 
    public string AccountNumber { get; set; }

    ///<summary>
    /// RoutingNumber
    ///</summary> 
    public string RoutingNumber { get; set; }

    ///<summary>
    /// SocialSecurityNumber
    ///</summary> 
    public string SocialSecurityNumber { get; set; }

    ///<summary>
    /// StreetAddress
    ///</summary> 
    public string StreetAddress { get; set; }

    ///<summary>
    /// City
    ///</summary> 
    public string City { get; set; }

    ///<summary>
    /// State
    ///</summary> 
    public string State { get; set; }

    ///<summary>
    /// Zip
    ///</summary> 
    public string Zip { get; set; }

    ///<summary>
    /// CreatedBy
    ///</summary> 
    public Guid CreatedBy { get; set; }

    ///<summary>
    /// CreatedDate
    ///</summary> 
    public DateTime CreatedDate { get; set; }

    ///<summary>
    /// ModifiedBy
    ///</summary> 
    public Guid? ModifiedBy { get; set; }

    ///<summary>
    /// ModifiedDate
    ///</summary> 
    public DateTime? ModifiedDate { get; set; }

}
