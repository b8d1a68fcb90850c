using Xunit;

namespace Ixlelin.Tests
{
    public class JobTests : Screen
    {
        [Fact]
        public void OpenShowsFirstLineAndTheVoucherLinesOnly()
        {
            string sPage = Open();
            Assert.Equal("RV2612001001", Field(sPage, "Txt_AREDTLM_ARE_DT"));
            Assert.Equal(new[] { "RV2612001001*", "RV2612001002" }, Grid(sPage));
        }

        [Fact]
        public void ActiveTabBringsBackTheLookupWithNoColumnChosen()
        {
            string sPage = Request("ZZLiveBlock=DEMO&ZZPanels$UID02206A$XARE_NO=RV2612001&ZZEventArgs=RETRIEVE:LOOKUP&Txt_Quick_Lookup=RV2612001002");
            sPage = Post(sPage, "ZZEventArgs=RETRIEVE:ACTIVETAB");

            Assert.Equal("RV2612001002", Field(sPage, "Txt_Quick_Lookup"));
            Assert.Equal(new[] { "RV2612001002*" }, Grid(sPage));
        }

        [Fact]
        public void CustomFieldsGetTheControlOfTheirType()
        {
            Sql(@"INSERT INTO ZZCDF VALUES ('UID02206B', 'PAID', 'L', 'Paid', '', 1, 0, 'ADDNEW,UPDATE', 'Y', 125000),
                ('UID02206B', 'FEE', 'N', 'Fee', '', 10, 2, 'ADDNEW,UPDATE', 'N', 126000),
                ('UID02206B', 'DUE', 'D', 'Due', '', 10, 0, 'ADDNEW,UPDATE', 'Y', 127000),
                ('UID02206B', 'NOTE', 'C', 'Note', '', 10, 0, 'ADDNEW,UPDATE', 'Y', 128000)");
            string sPage = Request("ZZLiveBlock=DEMO&ZZPanels$UID02206A$XARE_NO=RV2612001&Txt_CDF_FEE=5&Txt_CDF_NOTE=5");

            Assert.Contains("<input type=\"checkbox\" name=\"Txt_CDF_PAID\"", sPage);
            Assert.Contains("<label>Fee *</label> <input type=\"text\" name=\"Txt_CDF_FEE\" value=\"5.00\"", sPage);
            Assert.Contains("<input type=\"date\" name=\"Txt_CDF_DUE\"", sPage);
            Assert.Equal("5", Field(sPage, "Txt_CDF_NOTE"));
        }
    }
}
