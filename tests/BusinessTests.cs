/*
 * Checks the country rules of UID02114AM against the database that each test's own Screen
 * provides: adding, changing, deleting, moving between records, defaults, search and access. Each
 * test builds entities with Country and runs one business method. It then reads either the single
 * exception's Logistic code or the stored rows, through raw SQL in Screen.Execute. Trans.Commit
 * makes a write visible to later calls, and Trans.Close ends one business object before another is
 * taken for a different logon or setting.
 */
using System.Linq;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

namespace UID02114A.Tests
{
    /// <summary>The rules of UID02114AM on a real database.</summary>
    public class BusinessTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test works with its own Screen
        /// rather than one shared across the class.
        /// </summary>
        private readonly Screen _Screen = new Screen();

        /// <summary>
        /// Only the code and the first name are set; an empty name is how the tests bring about
        /// DataMiss.
        /// </summary>
        private static UID02114AE Country(string code, string name = "")
        {
            return new UID02114AE { CTRY_CODE = code, CTRY_NAME01 = name };
        }

        /// <summary>
        /// Single throws unless exactly one exception was raised, so a test also fails when a rule
        /// reports none or several problems.
        /// </summary>
        private static string Message(UID02114AE entity) { return entity.Exceptions.Single().Logistic; }

        /// <summary>The country shown after a retrieve from the shown code, else its message, else "".</summary>
        private static string Retrieve(UID02114AM business, string code, string shown, string lookup = null)
        {
            // UDEF_CODE picks the move: FIRST, LAST, NEXT, PREV, CANCEL, ACTIVETAB, LOOKUP or an
            // empty code.
            XEventArgs args = new XEventArgs { UDEF_CODE = code };
            if (lookup != null)
            {
                // The lookup text goes in Data with a column list that starts with a separator and
                // names both code and name, so "tal" is expected to reach IT through its name.
                args.Data["LOOKUP_DATA"] = lookup;
                args.Data["LOOKUP_COLUMN_NAME"] = ";CTRYTBM.CTRY_CODE;CTRYTBM.CTRY_NAME01";
            }
            UID02114AE entity = business.Retrieves(args, Country(shown));
            // A message takes precedence over the record, and a record counts only when
            // DATA_STATUS_CODE is Verified; so a retrieve that reports nothing and verifies
            // nothing yields "".
            return entity.Exceptions.Count > 0 ? Message(entity) : entity.DATA_STATUS_CODE == "Verified" ? entity.CTRY_CODE : "";
        }

        [Fact]
        public void AddNewStoresCountriesWithTheirAuditAndSecurityAndRefusesABrokenRule()
        {
            // Grants ADMIN security code S1 with right 7 on CTRYTBM, which is why the added DE row
            // is expected to carry S1 and 7.
            _Screen.Execute("INSERT INTO ZZDATAAUTH (LOGON_ID, TABLE_NAME, SECURITY_CODE1, SECURITY_RIGHT) VALUES ('ADMIN', 'CTRYTBM', 'S1', 7)");
            UID02114AM business = _Screen.Business();
            Assert.Empty(business.AddNew(Country("FR", "France")).Exceptions);
            // Committing FR here makes it visible, so the later attempt to add FR as Francia is
            // refused with DataExist.
            business.Trans.Commit();
            UID02114AE germany = business.AddNew(Country("DE", "Germany"));
            Assert.Empty(germany.Exceptions);
            Assert.Equal(7, germany.USECURITY_RIGHT);
            business.Trans.Commit();
            // The last part yields 1 only when the add date falls on today's local date, so the
            // audit date is checked without a fixed time.
            Assert.Equal("ADMIN S1 7 1", _Screen.Execute("SELECT group_concat(ZADD_USER || ' ' || ZSECURITY_CODE1 || ' ' || ZSECURITY_RIGHT"
                + " || ' ' || (date(ZADD_DATE) = date('now', 'localtime')), ',') FROM CTRYTBM WHERE CTRY_CODE = 'DE'"));

            // IT is sent without a name, so DataMiss.
            Assert.Equal("DataMiss", Message(business.AddNew(Country("IT"))));
            Assert.Equal("DataExist", Message(business.AddNew(Country("FR", "Francia"))));
            // The ADMIN transaction is closed before a GUEST business object is taken; GUEST lacks
            // the add right, so only DE and FR remain, listed in code order by the inner ORDER BY.
            business.Trans.Close();
            Assert.Equal("NotAddnewRight", Message(_Screen.Business("GUEST").AddNew(Country("ES", "Spain"))));
            Assert.Equal("DE Germany,FR France", _Screen.Execute(
                "SELECT group_concat(CTRY_CODE || ' ' || CTRY_NAME01, ',') FROM (SELECT * FROM CTRYTBM ORDER BY CTRY_CODE)"));
        }

        [Fact]
        public void UpdateAndDeleteChangeAKnownCountryAndReportAnUnknownOne()
        {
            // Going by the assertions in these tests, AddCountries stores DE, FR and IT.
            _Screen.AddCountries();
            UID02114AM business = _Screen.Business();
            UID02114AE changed = business.Update(Country("FR", "Republique"));
            business.Trans.Commit();
            Assert.Equal("ADMIN", changed.UZCHG_USER);
            Assert.Equal("Republique ADMIN 1", _Screen.Execute("SELECT CTRY_NAME01 || ' ' || ZCHG_USER || ' ' || (ZCHG_DATE IS NOT NULL)"
                + " FROM CTRYTBM WHERE CTRY_CODE = 'FR'"));
            // An unknown code is reported as DataNotFd rather than being added.
            Assert.Equal("DataNotFd", Message(business.Update(Country("XX", "Nowhere"))));

            Assert.Empty(business.Delete(Country("FR")).Exceptions);
            business.Trans.Commit();
            // The count is compared as a long, the type the count comes back as.
            Assert.Equal(0L, _Screen.Execute("SELECT COUNT(*) FROM CTRYTBM WHERE CTRY_CODE = 'FR'"));
            // Deleting the same code a second time finds nothing.
            Assert.Equal("DataNotFd", Message(business.Delete(Country("FR"))));
        }

        [Fact]
        public void RetrievesMovesThroughTheCountriesInTheSettingsOrder()
        {
            UID02114AM business = _Screen.Business();
            // With an empty table even FIRST has nothing to show, so DataBlank.
            Assert.Equal("DataBlank", Retrieve(business, "FIRST", ""));
            business.Trans.Close();
            _Screen.AddCountries();
            business = _Screen.Business();

            // FIRST and LAST ignore the shown code, while NEXT and PREV move from it in ascending
            // order DE, FR, IT.
            Assert.Equal("DE", Retrieve(business, "FIRST", "IT"));
            Assert.Equal("IT", Retrieve(business, "LAST", "DE"));
            Assert.Equal("IT", Retrieve(business, "NEXT", "FR"));
            Assert.Equal("DE", Retrieve(business, "PREV", "FR"));
            Assert.Equal("DataEOF", Retrieve(business, "NEXT", "IT"));
            Assert.Equal("DataBOF", Retrieve(business, "PREV", "DE"));
            // CANCEL from FR is expected to show DE, while ACTIVETAB and an empty code keep FR,
            // and an empty code with nothing shown falls to DE.
            Assert.Equal("DE", Retrieve(business, "CANCEL", "FR"));
            Assert.Equal("FR", Retrieve(business, "ACTIVETAB", "FR"));
            Assert.Equal("FR", Retrieve(business, "", "FR"));
            Assert.Equal("DE", Retrieve(business, "", ""));
            Assert.Equal("IT", Retrieve(business, "LOOKUP", "DE", "tal"));
            business.Trans.Close();

            // ZZOrderByAsc set to NO reverses the order to IT, FR, DE: FIRST gives IT, NEXT from
            // FR gives DE, and NEXT from DE reaches the end.
            _Screen.Execute("INSERT INTO ZZSETTING VALUES ('ZZOrderByAsc', 'NO')");
            business = _Screen.Business();
            Assert.Equal("IT", Retrieve(business, "FIRST", "DE"));
            Assert.Equal("DE", Retrieve(business, "NEXT", "FR"));
            Assert.Equal("DataEOF", Retrieve(business, "NEXT", "DE"));
        }

        [Fact]
        public void DefaultFillsAnEmptyNameAndKeepsATypedOne()
        {
            // A ZZDEFAULT row for screen UID02114A gives CTRY_NAME01 the value Unnamed.
            _Screen.Execute("INSERT INTO ZZDEFAULT VALUES ('UID02114A', 'CTRY_NAME01', 'Unnamed')");
            UID02114AM business = _Screen.Business();
            Assert.Equal("Unnamed", business.Default(Country("")).CTRY_NAME01);
            // A name already typed is kept, so the default only fills an empty field.
            Assert.Equal("Spain", business.Default(Country("", "Spain")).CTRY_NAME01);
        }

        [Fact]
        public void SearchGivesTheRowsThatMatchEveryFilterWithTheirKeys()
        {
            _Screen.AddCountries();
            // Adds codes 10 to 21, twelve rows named "Country 10" to "Country 21", bringing the
            // table to 15 rows.
            _Screen.Execute("WITH RECURSIVE n(i) AS (SELECT 10 UNION ALL SELECT i + 1 FROM n WHERE i < 21) "
                + "INSERT INTO CTRYTBM (CTRY_CODE, CTRY_NAME01) SELECT i, 'Country ' || i FROM n");
            UID02114AM business = _Screen.Business();
            XEventArgs args = new XEventArgs { Top = 10 };
            // Filters pair a column Tn with a value Vn and all must hold. Germany and France
            // contain "an", but only FR contains "r" when case is set aside, so FR alone remains.
            args.Data["T1"] = "CTRYTBM.CTRY_NAME01";
            args.Data["V1"] = "an";
            args.Data["T2"] = "CTRYTBM.CTRY_CODE";
            args.Data["V2"] = "r";
            Wxf found = business.Search(args, Country("")).Wxf;
            // The row key is Base64 of "CTRY_CODE=FR".
            Assert.Equal(new object[] { ZZGeneral.Base64Encoder("CTRY_CODE=FR") }, found.Rows.Select(r => r["PK_DATA"]));
            Assert.Equal("France", found.Rows[0]["CTRY_NAME01"]);
            // With no filter and Top 12, 12 of the 15 rows come back, so Top caps the row count.
            Assert.Equal(12, business.Search(new XEventArgs { Top = 12 }, Country("")).Wxf.Rows.Count);
        }

        [Fact]
        public void ALogonWithoutTheAccessRightGetsNoCountry()
        {
            _Screen.AddCountries();
            UID02114AM business = _Screen.Business("GUEST");
            // GUEST has no access right here, so both search and retrieve report NotAccessRight.
            Assert.Equal("NotAccessRight", Message(business.Search(new XEventArgs { Top = 10 }, Country(""))));
            Assert.Equal("NotAccessRight", Retrieve(business, "FIRST", ""));
        }
    }
}
