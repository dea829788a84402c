namespace melvoRix.Context;

/// <summary>
/// TblMasterUserType
/// </summary>
public class TblMasterUserType
{
    ///<summary>
    /// Id
    ///</summary> 
    public int Id { get; set; }

    ///<summary>
    /// Name
    ///</summary> 
    public string Name { get; set; }

    ///<summary>
    /// IsActive
    ///</summary> 
    public bool IsActive { get; set; }

    ///<summary>
    /// CreatedDate
    ///</summary> 
    public DateTime CreatedDate { get; set; }

}
