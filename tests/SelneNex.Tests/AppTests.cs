/*
 * Drives the app through StandInPhone and checks what a user would meet: the first page in the web
 * view, the update screen, the error alert, the update button, payment links and the back key.
 * Each test calls Start, which serves one version reply from a Portal, builds the phone under
 * MainThread and pumps that context until the update check ends, so the assertions see its
 * outcome. Statics that one test sets, such as StandInPhone.Handed, NoAppForUri and the culture,
 * are reset before use or in finally blocks, so no other test sees them.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using StandInPhone = Phone.Phone;

namespace SelneNex.Tests
{
    public class AppTests
    {
        /// <summary>The phone's main thread: runs the update check's continuation until the check ends.</summary>
        sealed class MainThread : SynchronizationContext
        {
            /// <summary>
            /// Post only queues each continuation, so none runs on the thread that posted it. Run
            /// takes them from this queue.
            /// </summary>
            readonly BlockingCollection<(SendOrPostCallback, object)> posted = new BlockingCollection<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback callback, object state) => posted.Add((callback, state));
            public override void OperationCompleted() => posted.CompleteAdding();

            public void Run()
            {
                // Run stops only after OperationCompleted closes the queue. If that has not
                // happened within 10000 ms, the token cancels and the enumeration throws
                // OperationCanceledException, so the test fails instead of hanging.
                foreach (var (callback, state) in posted.GetConsumingEnumerable(new CancellationTokenSource(10000).Token))
                    callback(state);
            }
        }

        /// <summary>Starts the app on the stand-in phone and waits for its update check to end.</summary>
        static StandInPhone Start(string result, string errorCode = "1", string installed = "1.2")
        {
            using var portal = new Portal(result, errorCode);
            var mainThread = new MainThread();
            var outer = SynchronizationContext.Current;
            // MainThread is set before the phone is built, so awaits that start while the app
            // starts capture it and post their continuations to it.
            SynchronizationContext.SetSynchronizationContext(mainThread);
            var phone = new StandInPhone(portal.Url, installed);
            SynchronizationContext.SetSynchronizationContext(outer);
            // Runs the queued continuations on the test thread. The portal is disposed only after
            // this returns.
            mainThread.Run();
            return phone;
        }

        [Fact]
        public void AppOpensThePortalInTheWebView()
        {
            var phone = Start("1.2");

            Assert.IsType<WebPageLoad>(phone.App.MainPage);
            Assert.Equal("https://gamesportal.example", ((UrlWebViewSource)phone.Web.Source).Url);
        }

        /// <summary>
        /// The rows pin down how versions compare. 1.10 is newer than 1.2, although it sorts lower
        /// as text and as a decimal number. Under de-DE the comma is the decimal separator. Error
        /// code 2 hides the screen even when the version is newer.
        /// </summary>
        [Theory]
        [InlineData("1.3", "1.2", "", "1", true)]
        [InlineData("1.10", "1.2", "", "1", true)]
        [InlineData("1.2", "1.10", "", "1", false)]
        [InlineData("2.0", "1.10", "de-DE", "1", true)]
        [InlineData("1.3", "1.2", "", "2", false)]
        public void UpdateScreenShowsForANewerVersionOnly(string result, string installed, string culture, string errorCode, bool shown)
        {
            var outer = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            try
            {
                Assert.Equal(shown, Start(result, errorCode, installed).Modal is UpdateAppVersion);
            }
            finally
            {
                CultureInfo.CurrentCulture = outer;
            }
        }

        [Fact]
        public void InstalledBuildThatDoesNotParseShowsTheErrorAlert()
        {
            string title = null;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => title = alert.Title);

            Start("1.3", installed: "x");
            // Unsubscribing right after Start keeps alerts from later tests out of this test's
            // title.
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);

            Assert.Equal("Error : ", title);
        }

        [Fact]
        public void UpdateButtonOpensTheDownloadAddress()
        {
            var phone = Start("1.3");

            // Clicks the first Button in the shown modal. The portal sends Download as its
            // ErrorMessage, so Download is the address expected to open.
            phone.Update();

            Assert.Equal(new Uri(Portal.Download), Launcher.Opened);
        }

        [Theory]
        [InlineData("upi://pay?pa=shop@bank&am=10", false)]
        [InlineData("UPI://pay?pa=shop@bank&am=10", false)]
        [InlineData("https://gamesportal.example/games", true)]
        public void PaymentLinksAreHandedToThePhone(string url, bool loads)
        {
            var phone = Start("1.2");
            // Handed is static and keeps the last address it was set to, so it is cleared here.
            // Only OpenUriAction sets it.
            StandInPhone.Handed = null;

            // A false Tap means the navigation was cancelled. The upper-case scheme row expects
            // the same result as the lower-case one.
            Assert.Equal(loads, phone.Tap(url));
            Assert.Equal(loads ? null : new Uri(url), StandInPhone.Handed);
        }

        [Fact]
        public void PaymentLinkWithNoAppForItStaysInTheWebView()
        {
            var phone = Start("1.2");
            StandInPhone.NoAppForUri = true;
            try
            {
                // OpenUriAction throws here, and Tap must still return true, so the link stays in
                // the web view.
                Assert.True(phone.Tap("upi://pay?pa=shop@bank&am=10"));
            }
            finally
            {
                StandInPhone.NoAppForUri = false;
            }
        }

        [Fact]
        public void BackStepsThroughWebHistoryThenLeavesItToThePhone()
        {
            var phone = Start("1.2");
            bool wentBack = false;
            phone.Web.GoBackRequested += (sender, e) => wentBack = true;

            // With no history the app does not take the back key, so Back returns false. After one
            // Tap, the web view can go back.
            Assert.False(phone.Back());
            phone.Tap("https://gamesportal.example/games");
            Assert.True(phone.Back());
            Assert.True(wentBack);
        }
    }
}
