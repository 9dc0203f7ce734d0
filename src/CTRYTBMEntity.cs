/*
 * Holds the values of one CTRYTBM row in memory: a country code and name, the date and user of the
 * add and of the last change, six security code strings and an integer security right. Every
 * property is tagged with AttributeMapping naming table CTRYTBM and a column with the same name as
 * the property. The class derives from EntityObject, so it can be handed to code that maps
 * entities by those attributes. It has no logic of its own: each property only reads or writes its
 * private field.
 */
#region Ixlelin Reservation Area
using Dot.StreamObject;
#endregion

namespace Ixlelin.Entity
{
/// <summary>
/// One row of the country master table CTRYTBM, with its audit and security columns.
/// </summary>
public class CTRYTBMEntity : EntityObject
{
    #region Algorithm

    //---------------------- PROPERTY MANAGEMENT -------------------------------//
    [AttributeMapping(TableName = "CTRYTBM", ColumnName = "CTRY_CODE")]
    public string CTRY_CODE
    {
        // No trimming, length check or null check happens here, so a null written through the
        // setter is read back as null; the properties below work the same way.
        get { return _CTRY_CODE; }
        set { _CTRY_CODE = value; }
    }

    [AttributeMapping(TableName = "CTRYTBM", ColumnName = "CTRY_NAME01")]
    public string CTRY_NAME01
    {
        get { return _CTRY_NAME01; }
        set { _CTRY_NAME01 = value; }
    }

    /// <summary>
    /// Nullable, so an entity can hold no add date at all; the field starts as null, as does the
    /// change date below.
    /// </summary>
    [AttributeMapping(TableName = "CTRYTBM", ColumnName = "ZADD_DATE")]
    public System.DateTime? ZADD_DATE
    {
        get { return _ZADD_DATE; }
        set { _ZADD_DATE = value; }
    }

    [AttributeMapping(TableName = "CTRYTBM", ColumnName = "ZADD_USER")]
    public string ZADD_USER
    {
        get { return _ZADD_USER; }
        set { _ZADD_USER = value; }
    }

    [AttributeMapping(TableName = "CTRYTBM", ColumnName = "ZCHG_DATE")]
    public System.DateTime? ZCHG_DATE
    {
        get { return _ZCHG_DATE; }
        set { _ZCHG_DATE = value; }
    }

    [AttributeMapping(TableName = "CTRYTBM", ColumnName = "ZCHG_USER")]
    public string ZCHG_USER
    {
        get { return _ZCHG_USER; }
        set { _ZCHG_USER = value; }
    }

    /// <summary>
    /// The six security codes are separate string columns, each stored exactly as given, with no
    /// relation between them enforced here.
    /// </summary>
    [AttributeMapping(TableName = "CTRYTBM", ColumnName = "ZSECURITY_CODE1")]
    public string ZSECURITY_CODE1
    {
        get { return _ZSECURITY_CODE1; }
        set { _ZSECURITY_CODE1 = value; }
    }

    [AttributeMapping(TableName = "CTRYTBM", ColumnName = "ZSECURITY_CODE2")]
    public string ZSECURITY_CODE2
    {
        get { return _ZSECURITY_CODE2; }
        set { _ZSECURITY_CODE2 = value; }
    }

    [AttributeMapping(TableName = "CTRYTBM", ColumnName = "ZSECURITY_CODE3")]
    public string ZSECURITY_CODE3
    {
        get { return _ZSECURITY_CODE3; }
        set { _ZSECURITY_CODE3 = value; }
    }

    [AttributeMapping(TableName = "CTRYTBM", ColumnName = "ZSECURITY_CODE4")]
    public string ZSECURITY_CODE4
    {
        get { return _ZSECURITY_CODE4; }
        set { _ZSECURITY_CODE4 = value; }
    }

    [AttributeMapping(TableName = "CTRYTBM", ColumnName = "ZSECURITY_CODE5")]
    public string ZSECURITY_CODE5
    {
        get { return _ZSECURITY_CODE5; }
        set { _ZSECURITY_CODE5 = value; }
    }

    [AttributeMapping(TableName = "CTRYTBM", ColumnName = "ZSECURITY_CODE6")]
    public string ZSECURITY_CODE6
    {
        get { return _ZSECURITY_CODE6; }
        set { _ZSECURITY_CODE6 = value; }
    }

    /// <summary>
    /// A plain int, unlike the nullable dates, so it cannot hold null and starts at 0.
    /// </summary>
    [AttributeMapping(TableName = "CTRYTBM", ColumnName = "ZSECURITY_RIGHT")]
    public int ZSECURITY_RIGHT
    {
        get { return _ZSECURITY_RIGHT; }
        set { _ZSECURITY_RIGHT = value; }
    }

    //...... Variable

    private string _CTRY_CODE = "";
    /// <summary>
    /// Like _CTRY_CODE above, every text field starts as "", so a new entity reads "" rather than
    /// null for its text columns until they are set.
    /// </summary>
    private string _CTRY_NAME01 = "";
    private System.DateTime? _ZADD_DATE = null;
    private string _ZADD_USER = "";
    private System.DateTime? _ZCHG_DATE = null;
    private string _ZCHG_USER = "";
    private string _ZSECURITY_CODE1 = "";
    private string _ZSECURITY_CODE2 = "";
    private string _ZSECURITY_CODE3 = "";
    private string _ZSECURITY_CODE4 = "";
    private string _ZSECURITY_CODE5 = "";
    private string _ZSECURITY_CODE6 = "";
    private int _ZSECURITY_RIGHT = 0;

    #endregion

    /// <summary>
    /// Public and without parameters; it leaves each field at its initializer.
    /// </summary>
    public CTRYTBMEntity()
    {
    }
}
}
