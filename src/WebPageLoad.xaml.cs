using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using SelneNex.Services;
using SelneNex.Models;

namespace SelneNex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebPageLoad : ContentPage
    {
        #region "Declaration"
        RestService rs = new RestService();
        #endregion

            

        #region "Methods"

        public WebPageLoad()
        {
            InitializeComponent();
            LoadSite.Source = "https://gamesportal.example";
            // CheckAppVersion is async void, so the constructor returns while the request is still
            // running.
            CheckAppVersion();
        }

        [Obsolete]
        void WebView_Navigating(System.Object sender, Xamarin.Forms.WebNavigatingEventArgs e)
        {
            string url = e.Url;
            if (url.StartsWith("upi://", StringComparison.InvariantCultureIgnoreCase))
            {
                try
                {
                    // Navigation is cancelled only after the link opens, so the WebView does not
                    // try to load the scheme itself; if no app handles it, only that error is
                    // logged and navigation goes on.
                    Device.OpenUri(new System.Uri(e.Url));
                    e.Cancel = true;
                }
                catch (Exception ex) when (ex.Message.StartsWith("No Activity found to handle Intent", StringComparison.InvariantCulture))
                {
                    Console.WriteLine(ex);
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled; false lets the default back behavior run.
            if (LoadSite.CanGoBack)
            {
                LoadSite.GoBack();
                return true;
            }
            else
            {
                return false;
            }
        }

        private async void CheckAppVersion()
        {
            try
            {
              
                 Status Result = await rs.GetVersion();

                // Only code "1" counts as a usable reply; "2" from a failed request and null from
                // a non-success reply both skip the comparison.
                if (Result.ErrorCode == "1")
                {
                    // Versions compare part by part, e.g. server "1.10" is newer than build "1.2".
                    if (Version.Parse(Result.Result) > Version.Parse(VersionTracking.CurrentBuild))
                    {
                        // Both version strings must parse as versions or the catch shows an alert.
                        Navigation.PushModalAsync(new UpdateAppVersion(Result));
                    }

                }
            }
            catch (Exception Ex)
            {
                // Version parse errors and other failures from the check end here as an alert.
                base.DisplayAlert("Error : ", Ex.Message, "Ok");
            }
        }

        #endregion

    }
}
