using Dot.StreamObject;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

namespace Ixlelin.Tests
{
    /// <summary>The model's rules, called as UID02206BUI.Process calls them.</summary>
    public class ModelTests : Screen
    {
        private static UID02206BE NewLine(string voucher)
        {
            return new UID02206BE { ARE_NO = voucher, CCY_CODE = "usd", XCHG_RATE = 1, ACC_CODE = "4001", SIGN_CODE = "c", ARE_CCY_AMT = 50 };
        }

        [Fact]
        public void AddNewSavesTheNextKeyWithStoredCodesAndReturnsTotals()
        {
            StreamContext objTrans = Writeable();
            UID02206BE objLine = Model(objTrans).AddNew(NewLine("RV2612001"));
            objTrans.Commit();
            objTrans.Close();

            Assert.Empty(objLine.Exceptions);
            Assert.Equal("RV2612001003|3|USD|C|50", Sql("SELECT ARE_DT || '|' || SERIAL_NO || '|' || CCY_CODE || '|' || SIGN_CODE || '|' || ARE_DET_AMT FROM AREDTLM WHERE ARE_DT = 'RV2612001003'"));
            Assert.Equal(new[] { 300m, 150m, 150m }, new[] { objLine.ARE_DR_AMT, objLine.ARE_CR_AMT, objLine.DIFF_DET_AMT });
        }

        [Fact]
        public void RetrievesNextGivesTheFollowingLine()
        {
            StreamContext objTrans = Writeable();
            UID02206BE objLine = Model(objTrans).Retrieves(new XEventArgs { UDEF_CODE = "NEXT" }, new UID02206BE { ARE_NO = "RV2612001", ARE_DT = "RV2612001001" });
            objTrans.Close();

            Assert.Equal("RV2612001002", objLine.ARE_DT);
            Assert.Equal("Verified", objLine.DATA_STATUS_CODE);
        }

        [Fact]
        public void AddNewOnAPostedVoucherThrows()
        {
            StreamContext objTrans = Writeable();
            var objError = Assert.Throws<LogisticException>(() => Model(objTrans).AddNew(NewLine("RV2612002")));
            objTrans.Close();

            Assert.Equal("ODTP_STATUS VoucherPosted", objError.Name + " " + objError.Logistic);
        }
    }
}
