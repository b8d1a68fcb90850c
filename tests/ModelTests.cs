/*
 * Calls the UID02206BM model the way the screen does, but without the page layer, on a writable
 * transaction from Writeable. Most rules collect problems into the returned line's Exceptions,
 * which Found turns into "Name Logistic" strings. A posted voucher or a zero amount throws
 * LogisticException instead. Rows are read back through Sql only after the test calls Commit.
 */
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

namespace Ixlelin.Tests
{
    /// <summary>The model's rules, called as UID02206BUI.Process calls them.</summary>
    public class ModelTests : Screen
    {
        /// <summary>
        /// Builds a valid 50 credit on account 4001 at rate 1. Its codes are lowercase so that
        /// tests can see the model store them in upper case.
        /// </summary>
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

            Assert.Empty(objLine.Exceptions);
            Assert.Equal("RV2612001003|3|USD|C|50", Sql("SELECT ARE_DT || '|' || SERIAL_NO || '|' || CCY_CODE || '|' || SIGN_CODE || '|' || ARE_DET_AMT FROM AREDTLM WHERE ARE_DT = 'RV2612001003'"));
            // With rate 1 the local amount is 50, so credits go from 100 to 150 against the 300
            // debit, leaving a 150 difference.
            Assert.Equal(new[] { 300m, 150m, 150m }, new[] { objLine.ARE_DR_AMT, objLine.ARE_CR_AMT, objLine.DIFF_DET_AMT });
        }

        [Fact]
        public void RetrievesNextGivesTheFollowingLine()
        {
            StreamContext objTrans = Writeable();
            UID02206BE objLine = Model(objTrans).Retrieves(new XEventArgs { UDEF_CODE = "NEXT" }, new UID02206BE { ARE_NO = "RV2612001", ARE_DT = "RV2612001001" });

            Assert.Equal("RV2612001002", objLine.ARE_DT);
            Assert.Equal("Verified", objLine.DATA_STATUS_CODE);
        }

        [Fact]
        public void AddNewOnAPostedVoucherThrows()
        {
            StreamContext objTrans = Writeable();
            var objError = Assert.Throws<LogisticException>(() => Model(objTrans).AddNew(NewLine("RV2612002")));

            Assert.Equal("ODTP_STATUS VoucherPosted", objError.Name + " " + objError.Logistic);
        }

        /// <summary>
        /// Formats each collected exception as its name and logistic code joined by a space, in the
        /// order the model added them.
        /// </summary>
        private static string[] Found(UID02206BE line)
        {
            return line.Exceptions.Select(e => e.Name + " " + e.Logistic).ToArray();
        }

        [Fact]
        public void VerifyReportsMissingUnknownAndInvalidFields()
        {
            StreamContext objTrans = Writeable();
            UID02206BM objModel = Model(objTrans);

            // Every missing required field is reported, in field order. A sign code is not checked
            // for validity while other fields are missing.
            Assert.Equal(new[] { "CCY_CODE DataMiss", "XCHG_RATE DataMiss", "ACC_CODE DataMiss", "SIGN_CODE DataMiss" },
                Found(objModel.Verify(new UID02206BE { ARE_NO = "RV2612001", ARE_CCY_AMT = 1 })));
            // Sign x is invalid, GBP is an unknown currency and 9999 an unknown account. The sign
            // problem is listed before the two lookup failures.
            Assert.Equal(new[] { "SIGN_CODE InvalidData", "CCY_CODE DataNotFd", "ACC_CODE DataNotFd" },
                Found(objModel.Verify(new UID02206BE { ARE_NO = "RV2612001", CCY_CODE = "GBP", XCHG_RATE = 1, ACC_CODE = "9999", SIGN_CODE = "x", ARE_CCY_AMT = 1 })));
            // A zero amount is not collected with the others but thrown.
            var objError = Assert.Throws<LogisticException>(() => objModel.Verify(NewLine("RV2612001").With(l => l.ARE_CCY_AMT = 0)));
            Assert.Equal("ARE_CCY_AMT DataMiss", objError.Name + " " + objError.Logistic);
        }

        [Fact]
        public void EachRightIsRequired()
        {
            StreamContext objTrans = Writeable();
            UID02206BM objClerk = Model(objTrans, "CLERK");
            UID02206BE objFirst = new UID02206BE { ARE_NO = "RV2612001", ARE_DT = "RV2612001001" };

            // CLERK may open lines but lacks the add, update and delete rights, and each refusal
            // is named after the UID02206B screen.
            Assert.Equal(new[] { "UID02206B NotAddnewRight" }, Found(objClerk.AddNew(NewLine("RV2612001"))));
            Assert.Equal(new[] { "UID02206B NotUpdateRight" }, Found(objClerk.Update(NewLine("RV2612001").With(l => l.ARE_DT = "RV2612001001"))));
            Assert.Equal(new[] { "UID02206B NotDeleteRight" }, Found(objClerk.Delete(objFirst)));
            Assert.Equal(new[] { "UID02206B NotAccessRight" }, Found(Model(objTrans, "NOBODY").Retrieves(new XEventArgs(), new UID02206BE())));
            // None of the refused calls wrote a row.
            Assert.Equal("3", Sql("SELECT COUNT(*) FROM AREDTLM"));
        }

        [Fact]
        public void DataPermissionNarrowsReadsAndStampsNewLines()
        {
            Sql(@"INSERT INTO ZZDATARIGHT (LOGON_ID, TABLE_NAME, SECURITY_CODE1, SECURITY_RIGHT) VALUES ('ADMIN', 'AREDTLM', 'S1', 70);
                UPDATE AREDTLM SET ZSECURITY_CODE1 = 'S1' WHERE ARE_DT = 'RV2612001002'");
            StreamContext objTrans = Writeable();
            UID02206BM objModel = Model(objTrans);

            Assert.Equal("RV2612001002", objModel.Retrieves(new XEventArgs { UDEF_CODE = "FIRST" }, new UID02206BE { ARE_NO = "RV2612001" }).ARE_DT);
            // A hidden line is reported as not found, not as a rights failure.
            Assert.Equal(new[] { "ARE_DT DataNotFd" }, Found(objModel.Update(NewLine("RV2612001").With(l => l.ARE_DT = "RV2612001001"))));
            // A new line takes the user's security code, and after commit also the right 70.
            Assert.Equal("S1", objModel.AddNew(NewLine("RV2612001")).USECURITY_CODE1);
            objTrans.Commit();
            Assert.Equal("S1|70", Sql("SELECT ZSECURITY_CODE1 || '|' || ZSECURITY_RIGHT FROM AREDTLM WHERE ARE_DT = 'RV2612001003'"));
        }

        [Fact]
        public void BrowseOrderAndEmptyVoucher()
        {
            // With ZZOrderByAsc set to NO, browsing runs in descending key order.
            Sql("UPDATE ZZSETTING SET SETTING_VALUE = 'NO' WHERE SETTING_CODE = 'ZZOrderByAsc'");
            StreamContext objTrans = Writeable();
            UID02206BM objModel = Model(objTrans);

            Assert.Equal("RV2612001002", objModel.Retrieves(new XEventArgs { UDEF_CODE = "FIRST" }, new UID02206BE { ARE_NO = "RV2612001" }).ARE_DT);
            // In descending order, NEXT from 002 moves back to 001.
            Assert.Equal("RV2612001001", objModel.Retrieves(new XEventArgs { UDEF_CODE = "NEXT" }, new UID02206BE { ARE_NO = "RV2612001", ARE_DT = "RV2612001002" }).ARE_DT);
            // A voucher with no lines gives DataBlank, not an end-of-data report.
            Assert.Equal(new[] { "ARE_DT DataBlank" }, Found(objModel.Retrieves(new XEventArgs { UDEF_CODE = "LAST" }, new UID02206BE { ARE_NO = "RV2612009" })));
        }

        [Fact]
        public void UpdateAndDeleteOfAMissingLine()
        {
            StreamContext objTrans = Writeable();
            UID02206BM objModel = Model(objTrans);

            Assert.Equal(new[] { "ARE_DT DataNotFd" }, Found(objModel.Update(NewLine("RV2612001").With(l => l.ARE_DT = "RV2612001009"))));
            Assert.Equal(new[] { "ARE_DT DataNotFd" }, Found(objModel.Delete(new UID02206BE { ARE_NO = "RV2612001", ARE_DT = "RV2612001009" })));
            // Update needs a key. The line from NewLine has no ARE_DT.
            Assert.Equal(new[] { "ARE_DT DataMiss" }, Found(objModel.Update(NewLine("RV2612001"))));
        }
    }

    internal static class LineExtensions
    {
        /// <summary>
        /// Runs the change on the same instance and returns it, so an expression can alter a built
        /// line in place.
        /// </summary>
        public static UID02206BE With(this UID02206BE line, System.Action<UID02206BE> change)
        {
            change(line);
            return line;
        }
    }
}
