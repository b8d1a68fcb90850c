using System.Linq;
using System.Text.RegularExpressions;
using Dot.StreamObject;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

namespace Ixlelin.Tests
{
    public class JobTests : Screen
    {
        [Fact]
        public void OpenShowsFirstLineAndTheVoucherLinesOnly()
        {
            // Opening the voucher lists only its own two lines, not RV2612002001, and a trailing
            // asterisk marks the line that is shown.
            string sPage = Open();
            Assert.Equal("RV2612001001", Field(sPage, "Txt_AREDTLM_ARE_DT"));
            Assert.Equal(new[] { "RV2612001001*", "RV2612001002" }, Grid(sPage));
        }

        [Fact]
        public void BrowseStopsAtBothEnds()
        {
            string sPage = Click(Open(), "Next");
            Assert.Equal("RV2612001002", Field(sPage, "Txt_AREDTLM_ARE_DT"));
            sPage = Click(sPage, "Next");
            // A Next past the last line reports DataEOF, and a Prev before the first reports
            // DataBOF. The later First and Last clicks show that browsing still works after either
            // report.
            Assert.Equal(new[] { "ARE_DT DataEOF DataEOF" }, Exceptions(sPage));
            sPage = Click(sPage, "First");
            Assert.Equal("RV2612001001", Field(sPage, "Txt_AREDTLM_ARE_DT"));
            sPage = Click(sPage, "Prev");
            Assert.Equal(new[] { "ARE_DT DataBOF DataBOF" }, Exceptions(sPage));
            sPage = Click(sPage, "Last");
            Assert.Equal("RV2612001002", Field(sPage, "Txt_AREDTLM_ARE_DT"));
        }

        [Fact]
        public void FindOnAnyColumnAndOnAChosenColumn()
        {
            string sPage = Click(Open(), "Find", "Txt_Quick_Lookup=4001");
            Assert.Equal("RV2612001002", Field(sPage, "Txt_AREDTLM_ARE_DT"));
            Assert.Equal(new[] { "RV2612001002*" }, Grid(sPage));

            sPage = Click(Open(), "Find", "Txt_Quick_Field=AREDTLM.SIGN_CODE", "Txt_Quick_Lookup=D");
            Assert.Equal("RV2612001001", Field(sPage, "Txt_AREDTLM_ARE_DT"));
            Assert.Equal(new[] { "RV2612001001*" }, Grid(sPage));
        }

        [Fact]
        public void PickLoadsThePickedLine()
        {
            string sPage = Open();
            string sPick = Decode(Regex.Matches(sPage, "formaction=\"\\?([^\"]*)\">Pick<")[1].Groups[1].Value);
            sPage = Post(sPage, sPick);
            Assert.Equal("RV2612001002", Field(sPage, "Txt_AREDTLM_ARE_DT"));
            Assert.Equal(new[] { "RV2612001001", "RV2612001002*" }, Grid(sPage));
        }

        [Fact]
        public void ActiveTabBringsBackTheLookupWithNoColumnChosen()
        {
            // The LOOKUP request sets the quick lookup value without choosing a column. The
            // following ACTIVETAB post must bring that value and its filtered grid back.
            string sPage = Request("ZZLiveBlock=DEMO&ZZPanels$UID02206A$XARE_NO=RV2612001&ZZEventArgs=RETRIEVE:LOOKUP&Txt_Quick_Lookup=RV2612001002");
            sPage = Post(sPage, "ZZEventArgs=RETRIEVE:ACTIVETAB");

            Assert.Equal("RV2612001002", Field(sPage, "Txt_Quick_Lookup"));
            Assert.Equal(new[] { "RV2612001002*" }, Grid(sPage));
        }

        [Fact]
        public void NewFillsDefaultsRateAccountAndTotals()
        {
            // The currency default is changed first, so EUR can only come from ZZDEFAULT, and its
            // rate of 1.08000 from the lookup for that currency.
            Sql("UPDATE ZZDEFAULT SET DEFAULT_VALUE = 'EUR' WHERE FIELD_NAME = 'CCY_CODE'");
            string sPage = Click(Open(), "New", "Txt_AREDTLM_ACC_CODE=4001");

            // Entering account 4001 fills its name and its C sign. The totals are those of the
            // stored lines, debit 300 and credit 100 with a difference of 200, because nothing is
            // saved yet. In edit state only Save and Cancel are offered.
            Assert.Equal(new[] { "EUR", "1.08000", "Sales", "C", "300.00", "100.00", "200.00" }, new[] { "Txt_AREDTLM_CCY_CODE",
                "Txt_AREDTLM_XCHG_RATE", "Txt_VARIABLE_ACC_NAME01", "Txt_AREDTLM_SIGN_CODE", "Txt_VARIABLE_ARE_DR_AMT",
                "Txt_VARIABLE_ARE_CR_AMT", "Txt_VARIABLE_DIFF_DET_AMT" }.Select(f => Field(sPage, f)));
            Assert.Equal(new[] { "Save", "Cancel" }, Buttons(sPage));
        }

        [Fact]
        public void SaveNewLineCommitsTheNextKeyAndTotals()
        {
            // Amount 50 at rate 1.5 gives a local amount of 75.
            string sPage = Click(Click(Open(), "New"), "Save", "Txt_AREDTLM_XCHG_RATE=1.5", "Txt_AREDTLM_ACC_CODE=4001",
                "Txt_AREDTLM_SIGN_CODE=C", "Txt_AREDTLM_ARE_CCY_AMT=50");

            Assert.Empty(Exceptions(sPage));
            Assert.Equal("RV2612001003", Field(sPage, "Txt_AREDTLM_ARE_DT"));
            // The 75 credit raises the credit total from 100 to 175, so the difference falls from
            // 200 to 125.
            Assert.Equal(new[] { "300.00", "175.00", "125.00" }, new[] { "Txt_VARIABLE_ARE_DR_AMT", "Txt_VARIABLE_ARE_CR_AMT",
                "Txt_VARIABLE_DIFF_DET_AMT" }.Select(f => Field(sPage, f)));
            // The new key is the voucher number followed by the serial 003, and the line is
            // stamped with the logged-on user.
            Assert.Equal("3|75|ADMIN", Sql("SELECT SERIAL_NO || '|' || ARE_DET_AMT || '|' || ZADD_USER FROM AREDTLM WHERE ARE_DT = 'RV2612001003'"));
            // The voucher's key counter in ZZHDKEY advances to the serial just used.
            Assert.Equal("3", Sql("SELECT LAST_NO FROM ZZHDKEY WHERE LNK_VALUE = 'RV2612001'"));
        }

        [Fact]
        public void EditAndSaveCommitsTheChange()
        {
            string sPage = Click(Click(Open(), "Edit"), "Save", "Txt_AREDTLM_ARE_CCY_AMT=80");

            Assert.Empty(Exceptions(sPage));
            Assert.Equal("-20.00", Field(sPage, "Txt_VARIABLE_DIFF_DET_AMT"));
            Assert.Equal("80|80|ADMIN", Sql("SELECT ARE_CCY_AMT || '|' || ARE_DET_AMT || '|' || ZCHG_USER FROM AREDTLM WHERE ARE_DT = 'RV2612001001'"));
        }

        [Fact]
        public void DeleteShowsTheNextLine()
        {
            string sPage = Click(Open(), "Delete");

            Assert.Equal("RV2612001002", Field(sPage, "Txt_AREDTLM_ARE_DT"));
            Assert.Equal(new[] { "RV2612001002*" }, Grid(sPage));
            Assert.Equal("0", Sql("SELECT COUNT(*) FROM AREDTLM WHERE ARE_DT = 'RV2612001001'"));
        }

        [Fact]
        public void CancelLeavesTheEditState()
        {
            string sPage = Click(Open(), "Edit");
            // While editing, the currency box must not be read-only.
            Assert.DoesNotContain("name=\"Txt_AREDTLM_CCY_CODE\" value=\"USD\" readonly", sPage);
            sPage = Click(sPage, "Cancel", "Txt_AREDTLM_ARE_CCY_AMT=80");

            // Cancel discards the posted 80 and brings back read-only fields and the full browse
            // button set. The row keeps its 300.
            Assert.Contains("name=\"Txt_AREDTLM_CCY_CODE\" value=\"USD\" readonly", sPage);
            Assert.Equal(new[] { "New", "Edit", "Delete", "First", "Prev", "Next", "Last" }, Buttons(sPage));
            Assert.Equal("300", Sql("SELECT ARE_CCY_AMT FROM AREDTLM WHERE ARE_DT = 'RV2612001001'"));
        }

        [Fact]
        public void SearchReadsFilteredRowsWithTheirKeys()
        {
            // Search is called on the model directly. T1 and V1 name the filter column and value,
            // and Top caps the rows.
            StreamContext objTrans = Writeable();
            var objArgs = new XEventArgs { Top = 10 };
            objArgs.Data["T1"] = "AREDTLM.ACC_CODE";
            objArgs.Data["V1"] = "1001";
            UID02206BE objResult = Model(objTrans).Search(objArgs, new UID02206BE());

            Assert.Equal(new[] { "RV2612001001", "RV2612002001" }, objResult.Wxf.Rows.Select(r => r["ARE_DT"]));
            // Each row's PK_DATA must equal what an entity with that ARE_DT alone gives.
            Assert.Equal(new UID02206BE { ARE_DT = "RV2612002001" }.PK_DATA, objResult.Wxf.Rows[1]["PK_DATA"]);
        }

        [Fact]
        public void CustomFieldsGetTheControlOfTheirType()
        {
            // Four custom fields are defined for the UID02206B screen, one each of type L, N, D
            // and C.
            Sql(@"INSERT INTO ZZCDF VALUES ('UID02206B', 'PAID', 'L', 'Paid', '', 1, 0, 'ADDNEW,UPDATE', 'Y', 125000),
                ('UID02206B', 'FEE', 'N', 'Fee', '', 10, 2, 'ADDNEW,UPDATE', 'N', 126000),
                ('UID02206B', 'DUE', 'D', 'Due', '', 10, 0, 'ADDNEW,UPDATE', 'Y', 127000),
                ('UID02206B', 'NOTE', 'C', 'Note', '', 10, 0, 'ADDNEW,UPDATE', 'Y', 128000)");
            // Values for the custom fields can be posted in the same request that opens the
            // voucher.
            string sPage = Request("ZZLiveBlock=DEMO&ZZPanels$UID02206A$XARE_NO=RV2612001&Txt_CDF_FEE=5&Txt_CDF_NOTE=5");

            Assert.Contains("<input type=\"checkbox\" name=\"Txt_CDF_PAID\"", sPage);
            // The N field shows 5 with its 2 decimals as 5.00, and its label carries an asterisk.
            Assert.Contains("<label>Fee *</label> <input type=\"text\" name=\"Txt_CDF_FEE\" value=\"5.00\"", sPage);
            Assert.Contains("<input type=\"date\" name=\"Txt_CDF_DUE\"", sPage);
            Assert.Equal("5", Field(sPage, "Txt_CDF_NOTE"));
        }

        [Fact]
        public void UserDefinedActionReturnsTheLineUnchanged()
        {
            // A user-defined action, posted in view state, returns the posted remark on the page.
            // It stores nothing.
            string sPage = Post(Open(), "ZZEventArgs=USERDEF:PRINT:COPY&ZZEventStatus=VIEW", "Txt_AREDTLM_ARE_RMKS=note");

            Assert.Empty(Exceptions(sPage));
            Assert.Equal("note", Field(sPage, "Txt_AREDTLM_ARE_RMKS"));
            Assert.Equal("", Sql("SELECT ARE_RMKS FROM AREDTLM WHERE ARE_DT = 'RV2612001001'"));
        }

        [Fact]
        public void GridPagesAtFifteenLinesAndMarksTheCurrentLine()
        {
            // Serials 3 to 17 are added to voucher RV2612001, giving 17 lines in all.
            Sql(@"WITH RECURSIVE N(I) AS (SELECT 3 UNION ALL SELECT I + 1 FROM N WHERE I < 17)
                INSERT INTO AREDTLM (ARE_DT, ARE_NO, SERIAL_NO, CCY_CODE, XCHG_RATE, ACC_CODE, SIGN_CODE, ARE_CCY_AMT, ARE_DET_AMT)
                SELECT 'RV2612001' || printf('%03d', I), 'RV2612001', I, 'USD', 1, '4001', 'C', 1, 1 FROM N");
            string sPage = Open();
            Assert.Equal(15, Grid(sPage).Count);
            Assert.Equal("RV2612001001*", Grid(sPage)[0]);

            sPage = Click(sPage, "2");
            Assert.Equal(new[] { "RV2612001016", "RV2612001017" }, Grid(sPage));
        }

        [Fact]
        public void PostedVoucherRefusesSaveAndDeleteAndStoresNothing()
        {
            string sPage = Open("DEMO", "RV2612002");

            // On the posted voucher, Save of a new line and Delete both fail with the voucher's
            // POSTED status.
            Assert.Equal(new[] { "ODTP_STATUS VoucherPosted POSTED" }, Exceptions(Click(Click(sPage, "New"), "Save", "Txt_AREDTLM_ARE_CCY_AMT=50")));
            Assert.Equal(new[] { "ODTP_STATUS VoucherPosted POSTED" }, Exceptions(Click(sPage, "Delete")));
            // The row count stays 3 and RV2612002's key counter stays 1, so the refused Save did
            // not take a serial number.
            Assert.Equal("3|1", Sql("SELECT (SELECT COUNT(*) FROM AREDTLM) || '|' || (SELECT LAST_NO FROM ZZHDKEY WHERE LNK_VALUE = 'RV2612002')"));
        }

        [Fact]
        public void AuditFieldsShowOnlyWithTheSecurityCodeRight()
        {
            // DEMO and CLERK see the same voucher, but only DEMO gets the audit labels.
            Assert.Contains("<label>Added By</label>", Open("DEMO"));
            Assert.DoesNotContain("<label>Added By</label>", Open("CLERK"));
        }
    }
}
