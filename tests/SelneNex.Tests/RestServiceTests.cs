/*
 * Calls RestService.GetVersion first against a Portal, then against a port where nothing listens.
 * PointAt rewrites the version address to the new base, so each test reaches its own port.
 */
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
            using var portal = new Portal("1.3", "1");
            Phone.Phone.PointAt(portal.Url);

            var status = await new RestService().GetVersion();

            Assert.Equal("/api/Common/GetAppVersion", await portal.Served);
            Assert.Equal("1.3", status.Result);
            Assert.Equal("1", status.ErrorCode);
            Assert.Equal(Portal.Download, status.ErrorMessage);
        }

        [Fact]
        public async Task GetVersionWithNothingListeningReturnsErrorCode2()
        {
            Phone.Phone.PointAt("http://127.0.0.1:" + Portal.FreePort() + "/");

            // Nothing listens on the released port, so the connection fails. The test expects a
            // Status with error code 2 rather than an exception.
            var status = await new RestService().GetVersion();

            Assert.Equal("2", status.ErrorCode);
        }
    }
}
