/*
 * Backs a country maintenance screen over the CTRYTBM table. It checks per-screen access rights,
 * validates and fills defaults on the entity, searches through a named query into a Wxf result
 * grid, steps record by record through CTRY_CODE order, and adds, updates or deletes single rows.
 * Initialize must run first, because it hands Trans, the live block and the logon id from the base
 * class to the default, permission, setting and conversion helpers that the other methods use.
 * Each action returns the entity it received, records rule breaks by appending LogisticException
 * entries to its Exceptions, and marks success by setting DATA_STATUS_CODE to "Verified".
 */
using System;
using System.Collections.Generic;

using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Entity;


namespace Ixlelin.UserPanel
{
    public class UID02114AM : BLogic
    {
        /// <summary>
        /// ZFILE_NAME is passed as the source name to every ZZTrace.Debug call in Retrieves.
        /// </summary>
        string ZFILE_NAME = "UID02114AM";
        /// <summary>
        /// The screen code keys every access-right check, names the statement owner in Search, and
        /// is given to objDefault in the constructor.
        /// </summary>
        const string ZUID_CODE = "UID02114A";

        const string IXLELIN_EDITION ="MIN";

        /// <summary>
        /// Update and Delete rebuild both fields on every call. Retrieves reassigns objCondition
        /// but builds its criteria in a local of the same name. So these fields only hold the
        /// criteria of the latest call and nothing is carried from one call to the next.
        /// </summary>
        CriteriaRetrieve objRetrieveEntity;
        Condition objCondition;

        XConvert _Convert = new XConvert();
        public UID02114AM()
        {
            // The screen code is stamped on objDefault here, before any Default call reads
            // defaults through it.
            objDefault.UID_CODE = ZUID_CODE;
        }

        /// <summary>
        /// Call this after the base class has set ZZLiveBlock, Trans and ZZLOGON_ID and before any
        /// other method, since the helpers receive those values only here.
        /// </summary>
        public void Initialize()
        {
            objDefault.ZZLiveBlock = ZZLiveBlock;
            objDefault.Trans = Trans;
            objDefault.ZZLOGON_ID = ZZLOGON_ID;

            _Convert.ZZLiveBlock = ZZLiveBlock;
            _Convert.Trans = Trans;

            _DataPermission.ZZLiveBlock = ZZLiveBlock;
            _DataPermission.Trans = Trans;
            _DataPermission.TABLE_NAME = "CTRYTBM";
            _DataPermission.ZZLOGON_ID = ZZLOGON_ID;
            // Data-access rights for CTRYTBM are computed once here. Retrieves, Update and Delete
            // then narrow their conditions through this same _DataPermission object, while AddNew
            // recomputes the rights before reading ACCESS_AUTH.
            _DataPermission.DataAccessRight();

            _DocsPermission.ZZLiveBlock = ZZLiveBlock;
            _DocsPermission.Trans = Trans;

            _Setting.ZZLOGON_ID = ZZLOGON_ID;
            _Setting.Trans = Trans;

        }

        #region " Default, Verification"

        /// <summary>
        /// The four helpers are created with the instance but have no transaction for database work
        /// until Initialize wires them.
        /// </summary>
        ZZDefault objDefault = new ZZDefault();
        ZZDataPermission _DataPermission  = new ZZDataPermission();
        ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        ZZSetting _Setting = new ZZSetting();

        /// <summary>
        /// Trimming first means a code made only of spaces counts as missing: "  " becomes "" and
        /// gets DataMiss. CTRY_CODE must not be null, because Trim on a null string throws. New
        /// exceptions are appended to any already present, so callers check the whole count.
        /// </summary>
        public UID02114AE Verify(UID02114AE _Entity)
        {
            #region " Existed validation "
            
            _Entity.CTRY_CODE = _Entity.CTRY_CODE.Trim();
            
            #endregion

            #region " Missed validation "
            
            if (_Entity.CTRY_CODE.IsNullOrEmpty())
            {
                _Entity.Exceptions.Add(
                    new LogisticException("CTRY_CODE", "DataMiss", ""));
            }
            if (_Entity.CTRY_NAME01.IsNullOrEmpty())
            {
                _Entity.Exceptions.Add(
                    new LogisticException("CTRY_NAME01", "DataMiss", ""));
            }
            #endregion

            return _Entity;
        }
        /// <summary>
        /// Returns a new list holding the same entity instances in input order, each checked by the
        /// single-entity Verify. An empty input gives an empty list.
        /// </summary>
        public List<UID02114AE> Verify(List<UID02114AE> _Entitys)
        {
            List<UID02114AE> entitys = new List<UID02114AE>();
            foreach (UID02114AE _Entity in _Entitys)
            {
                entitys.Add(Verify(_Entity));
            }
            return entitys;
        }

        /// <summary>
        /// Each field is replaced by whatever objDefault.getDefault returns for that column name
        /// and the current value. Only CTRY_CODE and CTRY_NAME01 are touched.
        /// </summary>
        public UID02114AE Default(UID02114AE _Entity)
        {
            _Entity.CTRY_CODE = objDefault.getDefault("CTRY_CODE", _Entity.CTRY_CODE);
            _Entity.CTRY_NAME01 = objDefault.getDefault("CTRY_NAME01", _Entity.CTRY_NAME01);
            return _Entity;
        }
        /// <summary>
        /// Builds a new list of the same instances in input order, each passed through the
        /// single-entity Default. An empty input gives an empty list.
        /// </summary>
        public List<UID02114AE> Default(List<UID02114AE> _Entitys)
        {
            List<UID02114AE> entitys = new List<UID02114AE>();
            foreach (UID02114AE _Entity in _Entitys)
            {
                entitys.Add(Default(_Entity));
            }
            return entitys;
        }
        #endregion

        #region " Search "
        /// <summary>
        /// Without the ACCESS right the entity comes back with NotAccessRight and no Wxf is set.
        /// </summary>
        public UID02114AE Search(XEventArgs objEventArgs, UID02114AE _Entity)
        {

            if (!_DocsPermission.AccessRight(ZUID_CODE, ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException(ZUID_CODE, "NotAccessRight", ""));
                return _Entity;
            }

            ZZSQLStatement objZZSQLStatement = new ZZSQLStatement();
            objZZSQLStatement.Trans = Trans;

            objZZSQLStatement.UID_CODE = ZUID_CODE;
            objZZSQLStatement.ZZLiveBlock = ZZLiveBlock;
            // The statement is restricted to one row more than the reader's Top. For example, Top
            // 50 gives Restrict 51 while objRows.Top stays at 50.
            objZZSQLStatement.Restrict = objEventArgs.Top + 1;

            // Process loads the named query QID02114A. Its oZZQLite then carries the column
            // mappings that both the grid layout and the row reading below depend on.
            objZZSQLStatement.Process("QID02114A");

            ZZQLite objZZQLite = objZZSQLStatement.oZZQLite;

            // Three filter pairs from the event data, T1/V1 through T3/V3, are added first. Make
            // must follow all AddXWhereClause calls, because it composes SQLStatement from them.
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
            objZZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
            objZZQLite.Make();
         
            QueryRows objRows = new QueryRows(Trans);
            objRows.CommandText = objZZQLite.SQLStatement;
            objRows.Top = objEventArgs.Top;

            objRows.Open();

            // The grid's columns are declared in AttributeMappings order, between XDeclareStart
            // and XDeclareFinal, before any row is added.
            Wxf results = new Wxf();
            results.XDeclareStart();
            foreach (AttributeMapping mapping in objZZQLite.AttributeMappings)
            {
                results.XDeclare(mapping);
            }

            results.XDeclareFinal();

            ZZCOLUMN objZZCOLUMN = new ZZCOLUMN();
            objZZCOLUMN.Trans = Trans;

            string pkey;
            while (!objRows.EOF)
            {
                pkey = "";

                results.AddNew();

                int index = 0;
                // Values are read by position, so the query's column order must match
                // AttributeMappings order; index walks both together.
                foreach (AttributeMapping mapping in objZZQLite.AttributeMappings)
                {
                    object value = objRows[index];

                    results[mapping.Name] = value;

                    // Each column's metadata is loaded to learn whether the column belongs to the
                    // primary key.
                    objZZCOLUMN.getDefault(mapping.TableName, mapping.ColumnName);
                    if (objZZCOLUMN.PK_COLUMN_BIT)
                    {
                        if (pkey != "")
                        { pkey += "|"; }
                        // Key columns are encoded one by one as Base64 of "name=value" and joined
                        // with "|". For example, a key column CTRY_CODE holding JP gives just the
                        // Base64 of "CTRY_CODE=JP". A two-column key gives two encoded parts with
                        // one "|" between them.
                        pkey += ZZGeneral.Base64Encoder(mapping.ColumnName + "=" + value);
                    }
                    index++;

                }

                // The row's encoded key is stored in PK_DATA before Update and MoveNext move on to
                // the next row.
                results.PK_DATA = pkey;

                results.Update();
                objRows.MoveNext();

            }
            objRows.Close();

            _Entity.Wxf = results;
           
            return _Entity;

        }
        #endregion

        #region " Retrieves "
        /// <summary>
        /// Fetches the record to show, chosen by UDEF_CODE, and copies only the first returned row
        /// into the entity. Without the ACCESS right it returns NotAccessRight.
        /// </summary>
        public UID02114AE Retrieves(XEventArgs objEventArgs, UID02114AE _Entity)
        {

            if (!_DocsPermission.AccessRight(ZUID_CODE, ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException(ZUID_CODE, "NotAccessRight", ""));
                return _Entity;
            }

            CriteriaRetrieve objRetrieveEntity = new CriteriaRetrieve(typeof(CTRYTBMEntity));
            objRetrieveEntity.Top = objEventArgs.Top;

            objCondition = objRetrieveEntity.NewCondition();

            // ascOrder sets the CTRY_CODE sort direction from the ZZOrderByAsc setting. Every
            // navigation case below flips its comparisons and ordering from this value.
            bool ascOrder = _Setting.getBoolean("ZZOrderByAsc", "YES");

            switch (objEventArgs.UDEF_CODE)
            {
                case "FIRST":

                    objRetrieveEntity.OrderBy("CTRY_CODE", ascOrder);

                    break;
                // LAST reverses the normal order so that the first returned row holds the last
                // code. With codes DE, FR and JP in ascending mode, it returns JP.
                case "LAST":

                    objRetrieveEntity.OrderBy("CTRY_CODE", !ascOrder);

                    break;
                // NEXT starts from P_DATA when that is non-empty, and otherwise from the current
                // CTRY_CODE. In ascending mode from FR over DE, FR and JP, it keeps codes greater
                // than FR in ascending order and shows JP.
                case "NEXT":

                    if (_Entity.P_DATA == "")
                    {
                        if (ascOrder)
                        {
                            objCondition.GreaterThan("CTRY_CODE", _Entity.CTRY_CODE);
                        }
                        else
                        {
                            objCondition.LessThan("CTRY_CODE", _Entity.CTRY_CODE);
                        }
                    }
                    else
                    {
                        if (ascOrder)
                        {
                            objCondition.GreaterThan("CTRY_CODE", _Entity.P_DATA);
                        }
                        else
                        {
                            objCondition.LessThan("CTRY_CODE", _Entity.P_DATA);
                        }
                    }

                    objRetrieveEntity.OrderBy("CTRY_CODE", ascOrder);

                    break;

                // PREV looks on the other side of CTRY_CODE and sorts the opposite way, so the
                // nearest neighbour comes first. In ascending mode from JP over DE, FR and JP, it
                // returns FR, not DE.
                case "PREV":

                    if (ascOrder)
                    {
                        objCondition.LessThan("CTRY_CODE", _Entity.CTRY_CODE);
                    }
                    else
                    {
                        objCondition.GreaterThan("CTRY_CODE", _Entity.CTRY_CODE);
                    }
                    objRetrieveEntity.OrderBy("CTRY_CODE", !ascOrder);

                    break;

                case "CANCEL":

                    objRetrieveEntity.OrderBy("CTRY_CODE", ascOrder);

                    break;

                case "LOOKUP":

                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);
                    
                    string columnNames = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
                    string columnDatas = objEventArgs.Data["LOOKUP_DATA"];
                    // A trailing ";" is appended before splitting, so "CTRY_CODE" splits into
                    // "CTRY_CODE" and an empty last entry, and the loop below visits both. Every
                    // column is matched against the same LOOKUP_DATA value.
                    columnNames += ";";

                    string[] columnNameList = columnNames.Split(';');
                    string columnName;
                    Condition objOrCondition;
                    for (int i = 0; i < columnNameList.Length; i++)
                    {
                        columnName = columnNameList[i];
                        // When the event data holds more than one entry, each column gets its own
                        // sub-condition from NewCondition. Otherwise the expression is placed on
                        // the main condition.
                        if (objEventArgs.Data.Count > 1)
                        {
                            objOrCondition = objCondition.NewCondition();
                            objOrCondition.Expression(columnName, columnDatas);
                        }
                        else
                        {
                            objCondition.Expression(columnName, columnDatas);
                        }
                    }

                    objRetrieveEntity.OrderBy("CTRY_CODE", ascOrder);
                    break;

                case "ACTIVETAB":

                    if (_Entity.CTRY_CODE != "")
                    {
                        objCondition.Equals("CTRY_CODE", _Entity.CTRY_CODE);
                    }
                    objRetrieveEntity.OrderBy("CTRY_CODE", ascOrder);
                    break;

                default:

                    // As with ACTIVETAB, an empty CTRY_CODE adds no filter, so the first row in
                    // CTRY_CODE order is shown.
                    if (_Entity.CTRY_CODE != "")
                    {
                        objCondition.Equals("CTRY_CODE", _Entity.CTRY_CODE);
                    }
                    objRetrieveEntity.OrderBy("CTRY_CODE", ascOrder);
                    break;
            }

            // The data-permission filter is added after the mode-specific filters and before
            // retrieval, so every mode returns only rows this permission object allows.
            _DataPermission.AccessCondition(objCondition);
            List<CTRYTBMEntity> entityContainer =
                Trans.RetrieveEntitys<CTRYTBMEntity>(objRetrieveEntity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...[" + entityContainer.Count);

            // On an empty result, NEXT gives DataEOF, PREV gives DataBOF, and FIRST and LAST give
            // DataBlank. LOOKUP and ACTIVETAB add nothing, CANCEL only marks the entity Verified,
            // and other codes leave the entity as it was.
            if (entityContainer.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
            {
                _Entity.Exceptions.Add(new LogisticException("CTRY_CODE", "DataEOF", "DataEOF"));
                return _Entity;
            }
            else if (entityContainer.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
            {
                _Entity.Exceptions.Add(new LogisticException("CTRY_CODE", "DataBOF", "DataBOF"));
                return _Entity;
            }
            else if (entityContainer.Count == 0 &&
                (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
            {
                _Entity.Exceptions.Add(new LogisticException("CTRY_CODE", "DataBlank", "DataBlank"));
                return _Entity;
            }
            else if (entityContainer.Count == 0 &&
                objEventArgs.UDEF_CODE == "LOOKUP")
            {

            }
            else if (entityContainer.Count == 0 &&
                objEventArgs.UDEF_CODE == "ACTIVETAB")
            {
            }
            else if (entityContainer.Count == 0)
            {
                if (objEventArgs.UDEF_CODE == "CANCEL")
                {
                    _Entity.DATA_STATUS_CODE = "Verified";
                }

            }
            else
            {
                // Only the first row is used. Its audit dates become strings through _Convert, and
                // its security fields are copied to their U-prefixed counterparts.
                CTRYTBMEntity objEntity = entityContainer[0];

                ZZTrace.IXLELIN_DEBUG_LOG = true;

                _Entity.CTRY_CODE = objEntity.CTRY_CODE;
                _Entity.CTRY_NAME01 = objEntity.CTRY_NAME01;

                _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
                _Entity.UZADD_USER = objEntity.ZADD_USER;
                _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
                _Entity.UZCHG_USER = objEntity.ZCHG_USER;

                _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
                _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
                _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
                _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
                _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
                _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;
                _Entity.USECURITY_RIGHT = objEntity.ZSECURITY_RIGHT;

                _Entity.DATA_STATUS_CODE = "Verified";
            }

            return _Entity;
        }
        #endregion

        #region " ActionMode "
        /// <summary>
        /// The steps run in order: right check, then Verify, then a lookup by the trimmed code. So
        /// DataExist is reported only for input that already passed validation.
        /// </summary>
        public UID02114AE AddNew(UID02114AE _Entity)
        {

            if (!_DocsPermission.AccessRight(ZUID_CODE, ZZLOGON_ID, "ADDNEW"))
            {
                _Entity.Exceptions.Add(new LogisticException(ZUID_CODE, "NotAddnewRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "ADDNEW";

            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0) { return _Entity; }

            CTRYTBMEntity objEntity = new CTRYTBMEntity();
            ZZHDKeyLib objZZHDKeyLib = new ZZHDKeyLib();
            objZZHDKeyLib.Trans = Trans;

            objEntity.CTRY_CODE = _Entity.CTRY_CODE;

            // RetrieveEntity loads by the key set just above, and its Verified flag tells whether
            // a row with that code already exists.
            Trans.RetrieveEntity(objEntity);
            if (objEntity.Verified)
            {
                _Entity.Exceptions.Add(new LogisticException("CTRY_CODE", "DataExist", _Entity.CTRY_CODE));
                return _Entity;
            }

            objEntity.ZADD_DATE = System.DateTime.Now;
            objEntity.ZADD_USER = ZZLOGON_ID;

            // Data rights are recomputed for CTRYTBM so that ACCESS_AUTH holds the security codes
            // and right to stamp on the new row and echo back to the entity.
            _DataPermission.TABLE_NAME = "CTRYTBM";

            _DataPermission.DataAccessRight();
            objEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
            objEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
            objEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
            objEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
            objEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
            objEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
            objEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

            _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
            _Entity.UZADD_USER = objEntity.ZADD_USER;
            _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
            _Entity.UZCHG_USER = objEntity.ZCHG_USER;

            _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
            _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
            _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
            _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
            _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
            _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;
            _Entity.USECURITY_RIGHT = objEntity.ZSECURITY_RIGHT;

            objEntity.CTRY_CODE = _Entity.CTRY_CODE;
            objEntity.CTRY_NAME01 = _Entity.CTRY_NAME01;

            // The row is saved only after the add stamp, the security fields and both user fields
            // are set. DATA_STATUS_CODE becomes Verified afterwards.
            Trans.SaveChanges(objEntity);

            _Entity.DATA_STATUS_CODE = "Verified";

            return _Entity;
        }
        /// <summary>
        /// A missing code and Verify's findings both land in Exceptions, and any entry at all stops
        /// the method before the database is read.
        /// </summary>
        public UID02114AE Update(UID02114AE _Entity)
        {
            if (!_DocsPermission.AccessRight(ZUID_CODE, ZZLOGON_ID, "UPDATE"))
            {
                _Entity.Exceptions.Add(new LogisticException(ZUID_CODE, "NotUpdateRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "UPDATE";

            if (_Entity.CTRY_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("CTRY_CODE", "DataMiss", ""));
            }

            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0) { return _Entity; }

            objRetrieveEntity = new CriteriaRetrieve(typeof(CTRYTBMEntity));
            objCondition = objRetrieveEntity.NewCondition();

            objCondition.Equals("CTRY_CODE", _Entity.CTRY_CODE);

            // UpdateCondition narrows the lookup by data permission, so a row outside the user's
            // update rights is reported as DataNotFd, the same as a missing row.
            _DataPermission.UpdateCondition(objCondition);
            EntityObject objEntity = Trans.RetrieveEntity(objRetrieveEntity);
            if (objEntity != null)
            {
                CTRYTBMEntity objCTRYTBMEntity = (CTRYTBMEntity)objEntity;
                if (objCTRYTBMEntity.Verified)
                {
                    // Only the change stamp and the two user fields are written. The add stamp and
                    // security fields keep their stored values and are echoed back after the save.
                    objCTRYTBMEntity.ZCHG_DATE = System.DateTime.Now;
                    objCTRYTBMEntity.ZCHG_USER = ZZLOGON_ID;

                    objCTRYTBMEntity.CTRY_CODE = _Entity.CTRY_CODE;
                    objCTRYTBMEntity.CTRY_NAME01 = _Entity.CTRY_NAME01;

                    Trans.SaveChanges(objCTRYTBMEntity);

                    _Entity.UZADD_DATE = _Convert.ToDateTimeString(objCTRYTBMEntity.ZADD_DATE);
                    _Entity.UZADD_USER = objCTRYTBMEntity.ZADD_USER;
                    _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objCTRYTBMEntity.ZCHG_DATE);
                    _Entity.UZCHG_USER = objCTRYTBMEntity.ZCHG_USER;

                    _Entity.USECURITY_CODE1 = objCTRYTBMEntity.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = objCTRYTBMEntity.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = objCTRYTBMEntity.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4 = objCTRYTBMEntity.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = objCTRYTBMEntity.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = objCTRYTBMEntity.ZSECURITY_CODE6;
                    _Entity.USECURITY_RIGHT = objCTRYTBMEntity.ZSECURITY_RIGHT;

                    _Entity.DATA_STATUS_CODE = "Verified";
                }
                else
                {

                    _Entity.Exceptions.Add(new LogisticException("CTRY_CODE", "DataNotFd", ""));
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("CTRY_CODE", "DataNotFd", ""));

            }

            return _Entity;

        }

        // Delete
        public UID02114AE Delete(UID02114AE _Entity)
        {

            // Delete skips Verify. Beyond the DELETE right, it needs only a non-empty code.
            if (!_DocsPermission.AccessRight(ZUID_CODE, ZZLOGON_ID, "DELETE"))
            {
                _Entity.Exceptions.Add(new LogisticException(ZUID_CODE, "NotDeleteRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "DELETE";

            if (_Entity.CTRY_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("CTRY_CODE", "DataMiss", ""));
                return _Entity;
            }

            objRetrieveEntity = new CriteriaRetrieve(typeof(CTRYTBMEntity));
            objCondition = objRetrieveEntity.NewCondition();


            objCondition.Equals("CTRY_CODE", _Entity.CTRY_CODE);
            

            // DeleteCondition narrows the lookup by data permission, so rows outside the user's
            // delete rights come back as DataNotFd.
            _DataPermission.DeleteCondition(objCondition);
            EntityObject objEntity = Trans.RetrieveEntity(objRetrieveEntity);
            if (objEntity != null)
            {
                if (objEntity.Verified)
                {
                    // On this path no exception is added and DATA_STATUS_CODE is not changed, so
                    // an empty Exceptions list is the caller's sign of deletion.
                    Trans.DeleteEntity(objEntity);
                }
                else
                {

                    _Entity.Exceptions.Add(new LogisticException("CTRY_CODE", "DataNotFd", ""));
                    return _Entity;
                }
            }
            else
            {

                _Entity.Exceptions.Add(new LogisticException("CTRY_CODE", "DataNotFd", ""));

            }
            return _Entity;

        }
            #endregion

        #region " UserDefine "
        /// <summary>
        /// Returns the entity unchanged; the event arguments are not read.
        /// </summary>
        public UID02114AE UserDefine(XEventArgs objEventArgs, UID02114AE _Entity)
        {

            return _Entity;
        }


        #endregion
    }
}
