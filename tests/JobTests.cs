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
    }
}
