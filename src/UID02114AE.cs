/*
 * Carries one CTRYTBM record between the page's view, action and business object. CTRY_CODE and
 * CTRY_NAME01 are mapped to that table, and the other properties travel with it unmapped. Every
 * property is a plain get/set over a private field whose initialiser gives its starting value,
 * except PK_DATA, which is computed from CTRY_CODE on each read. The action in UID02114AUI hands
 * an instance to the business object, then reads back DATA_STATUS_CODE and the Exceptions list to
 * decide whether to commit and whether the view takes the returned instance.
 */
#region Ixlelin Reservation Area
using System.Collections.Generic;

using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Dot.StreamObject;
#endregion

namespace Ixlelin.UserPanel
{
public class UID02114AE : EntityObject
{
    #region Algorithm

    //---------------------- PROPERTY MANAGEMENT -------------------------------//
    [AttributeMapping(TableName = "CTRYTBM", ColumnName = "CTRY_CODE")]
    public string CTRY_CODE
    {
        // CTRY_CODE is the record's key: PK_DATA is built from it, and the action's PICKUP and
        // ACTIVETAB branches set it before retrieval.
        get { return _CTRY_CODE; }
        set { _CTRY_CODE = value; }
    }

    /// <summary>
    /// Only this property and CTRY_CODE carry an AttributeMapping; the other properties have no
    /// table or column attached.
    /// </summary>
    [AttributeMapping(TableName = "CTRYTBM", ColumnName = "CTRY_NAME01")]
    public string CTRY_NAME01
    {
        get { return _CTRY_NAME01; }
        set { _CTRY_NAME01 = value; }
    }

    /// <summary>
    /// Starts as "Unproven"; the action's OnRetrieve moves a returned entity into the view only
    /// when this reads "Verified".
    /// </summary>
    public string DATA_STATUS_CODE
    {
        get { return _DATA_STATUS_CODE; }
        set { _DATA_STATUS_CODE = value; }
    }

    public string DATA_ATVT_CODE
    {
        get { return _DATA_ATVT_CODE; }
        set { _DATA_ATVT_CODE = value; }
    }

    public string ATVT_CODE
    {
        get { return _ATVT_CODE; }
        set { _ATVT_CODE = value; }
    }

    public string P_DATA
    {
        get { return _P_DATA; }
        set { _P_DATA = value; }
    }

    /// <summary>
    /// The field initialiser creates a Wxf, so this returns an object unless a caller assigns null.
    /// </summary>
    public Wxf Wxf
    {
        get { return _Wxf; }
        set { _Wxf = value; }
    }


    //...... PK_DATA
    public string PK_DATA
    {
        get
        {
            // There is no setter, and the value is recomputed on every read, so it follows the
            // current CTRY_CODE: for CTRY_CODE "JP" the encoded text is "CTRY_CODE=JP", and an
            // empty code still yields an encoded "CTRY_CODE=". The action's PICKUP branch reads
            // name=value pairs of this shape with base64 decoding switched on.
            return ZZGeneral.Base64Encoder("CTRY_CODE=" + this.CTRY_CODE);
        }
    }

    public string USECURITY_CODE1
    {
        get { return _USECURITY_CODE1; }
        set { _USECURITY_CODE1 = value; }
    }

    public string USECURITY_CODE2
    {
        get { return _USECURITY_CODE2; }
        set { _USECURITY_CODE2 = value; }
    }

    public string USECURITY_CODE3
    {
        get { return _USECURITY_CODE3; }
        set { _USECURITY_CODE3 = value; }
    }

    public string USECURITY_CODE4
    {
        get { return _USECURITY_CODE4; }
        set { _USECURITY_CODE4 = value; }
    }

    public string USECURITY_CODE5
    {
        get { return _USECURITY_CODE5; }
        set { _USECURITY_CODE5 = value; }
    }

    public string USECURITY_CODE6
    {
        get { return _USECURITY_CODE6; }
        set { _USECURITY_CODE6 = value; }
    }

    public int USECURITY_RIGHT
    {
        get { return _USECURITY_RIGHT; }
        set { _USECURITY_RIGHT = value; }
    }

    public string UZADD_DATE
    {
        get { return _UZADD_DATE; }
        set { _UZADD_DATE = value; }
    }

    public string UZADD_USER
    {
        get { return _UZADD_USER; }
        set { _UZADD_USER = value; }
    }

    public string UZCHG_DATE
    {
        get { return _UZCHG_DATE; }
        set { _UZCHG_DATE = value; }
    }

    public string UZCHG_USER
    {
        get { return _UZCHG_USER; }
        set { _UZCHG_USER = value; }
    }

    //...... Variable

    ///<summary> 
    ///CTRY_CODE
    ///</summary>

    private string _CTRY_CODE = "";

    ///<summary> 
    ///CTRY_NAME01
    ///</summary>

    private string _CTRY_NAME01 = "";

    ///Declare collection to store result message
    public List<LogisticException> Exceptions = new List<LogisticException>();

    ///<summary> 
    ///DATA_ATVT_CODE
    ///</summary>
    private string _DATA_ATVT_CODE = "";

    ///<summary> 
    ///DATA_STATUS_CODE
    ///</summary>
    private string _DATA_STATUS_CODE = "Unproven";

    ///<summary> 
    ///ATVT_CODE
    ///</summary>
    private string _ATVT_CODE = "";

    ///<summary> 
    ///P_DATA
    ///</summary>
    private string _P_DATA = "";

    ///<summary> 
    ///wxf
    ///</summary>
    private Wxf _Wxf = new Wxf();

    //...... : USECURITY_CODE1
    private string _USECURITY_CODE1 = "";

    //...... : USECURITY_CODE2
    private string _USECURITY_CODE2 = "";

    //...... : USECURITY_CODE3
    private string _USECURITY_CODE3 = "";

    //...... : USECURITY_CODE4
    private string _USECURITY_CODE4 = "";

    //...... : USECURITY_CODE5
    private string _USECURITY_CODE5 = "";

    //...... : USECURITY_CODE6
    private string _USECURITY_CODE6 = "";

    //...... : USECURITY_RIGHT
    private int _USECURITY_RIGHT = 50;

    //...... : UZADD_DATE
    private string _UZADD_DATE = "";

    //...... : UZADD_USER
    private string _UZADD_USER = "";

    //...... : UZCHG_DATE
    private string _UZCHG_DATE = "";

    //...... : UZCHG_USER
    private string _UZCHG_USER = "";

    #endregion

    /// <summary>
    /// Does nothing itself: a new instance gets empty strings, DATA_STATUS_CODE "Unproven",
    /// USECURITY_RIGHT 50, a fresh Wxf and an empty Exceptions list from the field initialisers.
    /// </summary>
    public UID02114AE()
    {
    }
}
}
