/*
 * Drives the country screen through Screen.Request and Screen.Post, which return the rendered
 * HTML, and checks each page with regular expressions on field names and values. ZZEventArgs names
 * the job, with a move or options after semicolons. ZZEventStatus gives the status the page is
 * asked to take, and Txt_ fields carry the posted form values. Shown, GridCodes and Panels pull
 * the displayed code, the grid's two-letter codes and the hidden panel state out of a page.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace UID02114A.Tests
{
    /// <summary>Each job of the screen, through the web handler as the host calls it.</summary>
    public class PageTests
    {
        private readonly Screen _Screen = new Screen();

        /// <summary>
        /// xUnit builds a new instance per test, so DE, FR and IT are stored before every test.
        /// </summary>
        public PageTests() { _Screen.AddCountries(); }

        private static string Shown(string page)
        {
            // Reads the value attribute of the code input; it gives "" when the page has no code
            // field, as for a logon without access.
            return Regex.Match(page, "name=\"Txt_CTRYTBM_CTRY_CODE\" value=\"([^\"]*)\"").Groups[1].Value;
        }

        private static string[] GridCodes(string page)
        {
            // Any cell holding exactly two capital letters counts as a grid code, so rows are
            // identified by their code column.
            return Regex.Matches(page, "<td>([A-Z]{2})</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        /// <summary>The panel values a page holds, as "name=value" pairs to post back.</summary>
        private static string[] Panels(string page)
        {
            // Takes every input whose name begins with ZZPanel, so posting these pairs back
            // carries the panel state into an ACTIVETAB request.
            return Regex.Matches(page, "name=\"(ZZPanel[^\"]*)\" value=\"([^\"]*)\"").Cast<Match>()
                .Select(m => m.Groups[1].Value + "=" + m.Groups[2].Value).ToArray();
        }

        [Fact]
        public void OpeningThePageShowsTheFirstCountryOrTheLinkedOne()
        {
            string page = _Screen.Request("ZZLiveBlock=DEMO");
            Assert.Equal("DE", Shown(page));
            // In view status the name is rendered read-only.
            Assert.Contains("<label>Country name <input type=\"text\" name=\"Txt_CTRYTBM_CTRY_NAME01\" value=\"Germany\" readonly>", page);
            Assert.Contains(">Next</button>", page);
            // lnk_CTRYTBM_CTRY_CODE opens the page on the given country instead of the first.
            Assert.Equal("IT", Shown(_Screen.Request("ZZLiveBlock=DEMO", "lnk_CTRYTBM_CTRY_CODE=IT")));
        }

        [Fact]
        public void NewThenSaveAddsACountryAndKeepsTheFormOnAMissingName()
        {
            _Screen.Execute("INSERT INTO ZZDEFAULT VALUES ('UID02114A', 'CTRY_NAME01', 'Unnamed')");
            // DEFAULT with status ADDNEW renders the name editable and filled from the ZZDEFAULT
            // row.
            Assert.Contains("name=\"Txt_CTRYTBM_CTRY_NAME01\" value=\"Unnamed\">", _Screen.Post("ZZEventArgs=DEFAULT", "ZZEventStatus=ADDNEW"));

            // Two codes share one name, showing that the name need not be unique; each save
            // returns to VIEW and shows ADMIN as the add user.
            foreach (string code in new[] { "ES", "PT" })
            {
                string saved = _Screen.Post("ZZEventArgs=ADDNEW", "ZZEventStatus=VIEW", "ZZVIEW_STATUS_CODE=ADDNEW",
                    "Txt_CTRYTBM_CTRY_CODE=" + code, "Txt_CTRYTBM_CTRY_NAME01=Iberia");
                Assert.Contains("name=\"ZZVIEW_STATUS_CODE\" value=\"VIEW\"", saved);
                Assert.Contains("<span id=\"Txt_CTRYTBM_UZADD_USER\">ADMIN</span>", saved);
            }
            Assert.Equal(2L, _Screen.Execute("SELECT COUNT(*) FROM CTRYTBM WHERE CTRY_NAME01 = 'Iberia'"));

            // An empty name is refused, and the page keeps NL in an editable code field so the
            // entry can be corrected.
            string refused = _Screen.Post("ZZEventArgs=ADDNEW", "ZZEventStatus=VIEW", "ZZVIEW_STATUS_CODE=ADDNEW",
                "Txt_CTRYTBM_CTRY_CODE=NL", "Txt_CTRYTBM_CTRY_NAME01=");
            Assert.Contains("CTRY_NAME01 DataMiss", refused);
            Assert.Contains("name=\"Txt_CTRYTBM_CTRY_CODE\" value=\"NL\">", refused);
        }

        [Fact]
        public void EditThenSaveChangesTheNameButNotTheCode()
        {
            // RETRIEVE with status UPDATE makes the code read-only and the name editable, so only
            // the name can change.
            string editing = _Screen.Post("ZZEventArgs=RETRIEVE", "ZZEventStatus=UPDATE", "Txt_CTRYTBM_CTRY_CODE=FR");
            Assert.Contains("name=\"Txt_CTRYTBM_CTRY_CODE\" value=\"FR\" readonly>", editing);
            Assert.Contains("name=\"Txt_CTRYTBM_CTRY_NAME01\" value=\"France\">", editing);
            _Screen.Post("ZZEventArgs=UPDATE", "ZZEventStatus=VIEW", "ZZVIEW_STATUS_CODE=UPDATE",
                "Txt_CTRYTBM_CTRY_CODE=FR", "Txt_CTRYTBM_CTRY_NAME01=Republique");
            Assert.Equal("Republique", _Screen.Execute("SELECT CTRY_NAME01 FROM CTRYTBM WHERE CTRY_CODE = 'FR'"));
        }

        [Fact]
        public void DeleteRemovesTheShownCountryAndShowsTheNext()
        {
            // Deleting FR leaves the page on the following country, IT.
            Assert.Equal("IT", Shown(_Screen.Post("ZZEventArgs=DELETE", "ZZEventStatus=VIEW", "Txt_CTRYTBM_CTRY_CODE=FR")));
            Assert.Equal(0L, _Screen.Execute("SELECT COUNT(*) FROM CTRYTBM WHERE CTRY_CODE = 'FR'"));
        }

        [Fact]
        public void TheToolbarMovesThroughTheCountries()
        {
            Assert.Equal("IT", Shown(_Screen.Post("ZZEventArgs=RETRIEVE;LAST", "ZZEventStatus=VIEW", "Txt_CTRYTBM_CTRY_CODE=FR")));
            Assert.Equal("DE", Shown(_Screen.Post("ZZEventArgs=RETRIEVE;PREV", "ZZEventStatus=VIEW", "Txt_CTRYTBM_CTRY_CODE=FR")));
            Assert.Equal("FR", Shown(_Screen.Post("ZZEventArgs=RETRIEVE;NEXT", "ZZEventStatus=VIEW", "Txt_CTRYTBM_CTRY_CODE=DE")));
            string last = _Screen.Post("ZZEventArgs=RETRIEVE;NEXT", "ZZEventStatus=VIEW", "Txt_CTRYTBM_CTRY_CODE=IT");
            // NEXT past the last country reports DataEOF against CTRY_CODE and keeps IT shown.
            Assert.Contains("CTRY_CODE DataEOF", last);
            Assert.Equal("IT", Shown(last));
        }

        [Fact]
        public void AUserEventKeepsTheCountryAndTakesTheViewStatus()
        {
            // USERDEF carries extra parts X and Y; the page stays on FR in UPDATE status with the
            // name still editable.
            string page = _Screen.Post("ZZEventArgs=USERDEF;X;Y", "ZZEventStatus=UPDATE",
                "Txt_CTRYTBM_CTRY_CODE=FR", "Txt_CTRYTBM_CTRY_NAME01=France");
            Assert.Contains("name=\"ZZVIEW_STATUS_CODE\" value=\"UPDATE\"", page);
            Assert.Contains("name=\"Txt_CTRYTBM_CTRY_NAME01\" value=\"France\">", page);
        }

        [Fact]
        public void TheRightsDecideWhatALogonSees()
        {
            // VIEWER gets the ACCESS right on UID02114A and NONE gets no right.
            _Screen.Execute("INSERT INTO ZZLIVE VALUES ('VIEWER', 'VIEWER', 'EN'), ('NONE', 'NONE', 'EN');"
                + " INSERT INTO ZZRIGHT VALUES ('UID02114A', 'VIEWER', 'ACCESS')");
            string viewer = _Screen.Request("ZZLiveBlock=VIEWER");
            Assert.Equal("DE", Shown(viewer));
            // The viewer sees the country but not the add-user field.
            Assert.DoesNotContain("Txt_CTRYTBM_UZADD_USER", viewer);

            string none = _Screen.Request("ZZLiveBlock=NONE");
            // Without access the page shows the message and neither a form value nor grid rows.
            Assert.Contains("UID02114A NotAccessRight", none);
            Assert.Equal("", Shown(none));
            Assert.Empty(GridCodes(none));
        }

        [Fact]
        public void AUserDefinedDateFieldShowsAtItsPlace()
        {
            // Declares a user field FOUNDED labelled Founded with type D, which the page is
            // expected to render as a date input.
            _Screen.Execute("INSERT INTO ZZCDF VALUES ('UID02114A', 'FOUNDED', 'Founded', 'D', 10, 0, 'ADDNEW,UPDATE', 'YES', '', 102001)");
            string page = _Screen.Request("ZZLiveBlock=DEMO");
            int field = page.IndexOf("<label>Founded <input type=\"date\" name=\"Txt_CDF_FOUNDED\"");
            // The label's position must fall between the code field and the name field, so an
            // absent field (index -1) also fails.
            Assert.InRange(field, page.IndexOf("Txt_CTRYTBM_CTRY_CODE"), page.IndexOf("Txt_CTRYTBM_CTRY_NAME01"));
        }

        [Fact]
        public void TheLookupFindsByPartOfANameInTheFormAndTheGrid()
        {
            // ZZLOOKUP_ANY_COLUMN searches every column: "tal" finds Italy, and the grid is
            // narrowed to IT as well.
            string found = _Screen.Post("ZZEventArgs=RETRIEVE;LOOKUP", "ZZEventStatus=VIEW", "Txt_CTRYTBM_CTRY_CODE=DE",
                "Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN", "Txt_Quick_Lookup=tal");
            Assert.Equal("IT", Shown(found));
            Assert.Equal(new[] { "IT" }, GridCodes(found));

            string nothing = _Screen.Post("ZZEventArgs=RETRIEVE;LOOKUP", "ZZEventStatus=VIEW", "Txt_CTRYTBM_CTRY_CODE=DE",
                "Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN", "Txt_Quick_Lookup=zzz");
            // With no match, the shown country stays DE and the grid is empty.
            Assert.Equal("DE", Shown(nothing));
            Assert.Empty(GridCodes(nothing));

            // With ZZLOOKUP_ANY_COLUMN set to NO, the field list offers single columns; "ran" by
            // name matches only France.
            _Screen.Execute("INSERT INTO ZZSETTING VALUES ('ZZLOOKUP_ANY_COLUMN', 'NO')");
            string byName = _Screen.Post("ZZEventArgs=RETRIEVE;LOOKUP", "ZZEventStatus=VIEW", "Txt_CTRYTBM_CTRY_CODE=DE",
                "Txt_Quick_Field=CTRYTBM.CTRY_NAME01", "Txt_Quick_Lookup=ran");
            Assert.Contains("<option value=\"CTRYTBM.CTRY_CODE\">Country code</option>", byName);
            Assert.Equal("FR", Shown(byName));
            Assert.Equal(new[] { "FR" }, GridCodes(byName));
        }

        [Fact]
        public void PickingAGridRowShowsItsCountryAndMarksTheRow()
        {
            string page = _Screen.Request("ZZLiveBlock=DEMO");
            // Takes the key from the Pick button on the IT row, where &#39; is the HTML-encoded
            // apostrophe around each argument.
            string key = Regex.Match(page, "RETRIEVE;PICKUP&#39;,&#39;VIEW&#39;,&#39;([^&]*)&#39;,false\\)\">Pick</button></td><td>IT<").Groups[1].Value;
            // The key travels in ZZEventOpts while DE is shown, so the result can only come from
            // the key.
            string picked = _Screen.Post("ZZEventArgs=RETRIEVE;PICKUP", "ZZEventStatus=VIEW", "ZZEventOpts=" + key, "Txt_CTRYTBM_CTRY_CODE=DE");
            Assert.Equal("IT", Shown(picked));
            // The class ZZPointer marks the picked row in the grid.
            Assert.Matches("<tr class=\"ZZPointer\"><td><button[^<]*</button></td><td>IT</td>", picked);
        }

        [Fact]
        public void ReturningToTheTabRestoresTheLookupAndTheCountry()
        {
            string found = _Screen.Post("ZZEventArgs=RETRIEVE;LOOKUP", "ZZEventStatus=VIEW", "Txt_CTRYTBM_CTRY_CODE=DE",
                "Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN", "Txt_Quick_Lookup=tal");
            // The panel pairs from the lookup page, posted with ACTIVETAB, bring back the lookup
            // text, field, country and narrowed grid.
            string back = _Screen.Post(Panels(found).Concat(new[] { "ZZEventArgs=RETRIEVE;ACTIVETAB", "ZZEventStatus=VIEW" }).ToArray());
            Assert.Equal("IT", Shown(back));
            Assert.Contains("name=\"Txt_Quick_Lookup\" value=\"tal\"", back);
            Assert.Contains("name=\"Txt_Quick_Field\" value=\"ZZLOOKUP_ANY_COLUMN\"", back);
            Assert.Equal(new[] { "IT" }, GridCodes(back));

            // With no option chosen, the lookup is by code and the option stays unchosen on return.
            found = _Screen.Post("ZZEventArgs=RETRIEVE;LOOKUP", "ZZEventStatus=VIEW", "Txt_CTRYTBM_CTRY_CODE=DE",
                "Txt_Quick_Field=", "Txt_Quick_Lookup=FR");
            // FR is found by code, and its panel pairs are posted back in the same way as in the
            // first half.
            back = _Screen.Post(Panels(found).Concat(new[] { "ZZEventArgs=RETRIEVE;ACTIVETAB", "ZZEventStatus=VIEW" }).ToArray());
            Assert.Equal("FR", Shown(back));
            Assert.Contains("name=\"Txt_Quick_Field\" value=\"ZZLOOKUP_ANY_COLUMN\"", back);
        }
    }
}
