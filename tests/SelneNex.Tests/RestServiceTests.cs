using System.Threading.Tasks;
using SelneNex.Services;
using Xunit;

namespace SelneNex.Tests
{
    public class RestServiceTests
    {
        [Fact]
        public async Task GetVersionReadsThePortalsReply()
        {
            using var portal = new Portal("1.3", "1", "http://127.0.0.1/SelneNex.apk");
            Constants.GetVersion = portal.Url + "api/Common/GetAppVersion";

            var status = await new RestService().GetVersion();

            Assert.Equal("/api/Common/GetAppVersion", await portal.Served);
            Assert.Equal("1.3", status.Result);
            Assert.Equal("1", status.ErrorCode);
            Assert.Equal("http://127.0.0.1/SelneNex.apk", status.ErrorMessage);
        }

        [Fact]
        public async Task GetVersionWithNothingListeningReturnsErrorCode2()
        {
            Constants.GetVersion = "http://127.0.0.1:" + Portal.FreePort() + "/api/Common/GetAppVersion";

            var status = await new RestService().GetVersion();

            Assert.Equal("2", status.ErrorCode);
        }
    }
}
