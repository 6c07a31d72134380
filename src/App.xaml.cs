/*
 * Starts the app on the WebPageLoad page, whose constructor loads the portal and starts the
 * version check; the lifecycle handlers do nothing.
 */
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Net.Http;
using Xamarin.Essentials;
using SelneNex.Models;

namespace SelneNex
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            MainPage = new WebPageLoad();
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
