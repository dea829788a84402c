namespace melvoRix.Context;

/// <summary>
/// TblAppSetting
/// </summary>
public class TblAppSetting
{
    ///<summary>
    /// Id
    ///</summary> 
    public string Id { get; set; }

    ///<summary>
    /// PageName
    ///</summary> 
    public string PageName { get; set; }

    ///<summary>
    /// Section
    ///</summary> 
    public string Section { get; set; }

    ///<summary>
    /// Content
    ///</summary> 
    public string Content { get; set; }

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
