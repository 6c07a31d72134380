// Stands in for the phone that hosts the app, and is the app's start here. It renders nothing: it is
// the Xamarin.Forms platform, prints what the phone would show, and takes the user's actions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using SelneNex;

namespace Phone
{
    public class Phone : IPlatformServices, ISystemResourcesProvider
    {
        /// <summary>Set by a test: no app on the phone takes the address, and Android throws.</summary>
        public static bool NoAppForUri;
        /// <summary>The last address the phone handed to another app.</summary>
        public static Uri Handed;

        public readonly App App;
        public readonly WebView Web;
        public Page Modal;
        readonly Stack<string> history = new Stack<string>();

        public Phone(string portalUrl, string installedBuild)
        {
            Device.PlatformServices = this;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(this);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName,
                (page, alert) => Console.WriteLine($"alert: {alert.Title} {alert.Message} [{alert.Cancel}]"));
            PointAt(portalUrl);
            VersionTracking.CurrentBuild = installedBuild;
            App = new App();
            App.ModalPushed += (sender, e) => { Modal = e.Modal; Console.WriteLine("shows " + e.Modal.GetType().Name); };
            App.MainPage.IsPlatformEnabled = true;
            Web = App.MainPage.FindByName<WebView>("LoadSite");
            Web.GoBackRequested += (sender, e) =>
            {
                history.Pop();
                ((IWebViewController)Web).CanGoBack = history.Count > 0;
                Console.WriteLine("goes back");
            };
            Console.WriteLine("shows WebPageLoad " + ((UrlWebViewSource)Web.Source).Url);
        }

        /// <summary>Points the update check at the portal; UrlBase follows so that a later start can do it again.</summary>
        public static void PointAt(string portalUrl)
        {
            Constants.GetVersion = Constants.GetVersion.Replace(Constants.UrlBase, portalUrl);
            Constants.UrlBase = portalUrl;
        }

        /// <summary>The user taps a link in the web view; true when the web view loads it.</summary>
        public bool Tap(string url)
        {
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
            ((IWebViewController)Web).SendNavigating(navigating);
            if (navigating.Cancel)
                return false;
            history.Push(url);
            ((IWebViewController)Web).CanGoBack = true;
            Console.WriteLine("loads " + url);
            return true;
        }

        /// <summary>The phone's back key; false when the app does not take it and the phone closes it.</summary>
        public bool Back() => App.MainPage.SendBackButtonPressed();

        /// <summary>The user taps the update screen's button.</summary>
        public void Update() => ((IButtonController)Modal.Descendants().OfType<Button>().First()).SendClicked();

        static void Main(string[] args)
        {
            var phone = new Phone(args[0], args[1]);
            for (string line; (line = Console.ReadLine()) != null;)
            {
                if (line == "update")
                    phone.Update();
                else if (line != "back")
                    phone.Tap(line);
                else if (!phone.Back())
                {
                    Console.WriteLine("closes");
                    return;
                }
            }
        }

        public void OpenUriAction(Uri uri)
        {
            if (NoAppForUri)
                throw new InvalidOperationException("No Activity found to handle Intent { act=android.intent.action.VIEW dat=" + uri + " }");
            Handed = uri;
            Console.WriteLine($"hands {uri} to another app");
        }

        public bool IsInvokeRequired => false;
        public void BeginInvokeOnMainThread(Action action) => action();
        public Ticker CreateTicker() => null;
        public Assembly[] GetAssemblies() => new Assembly[0];
        public string GetHash(string input) => input;
        public string GetMD5Hash(string input) => input;
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        public Color GetNamedColor(string name) => Color.Default;
        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
        public Task<System.IO.Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<System.IO.Stream>(null);
        public IIsolatedStorageFile GetUserStoreForApplication() => null;
        public void StartTimer(TimeSpan interval, Func<bool> callback) { }
        public string RuntimePlatform => Device.Android;
        public void QuitApplication() { }
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
