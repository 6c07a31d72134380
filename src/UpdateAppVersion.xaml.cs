/*
 * Shows the update prompt for a newer version; its button hands the address that the server put in
 * the Status's ErrorMessage to the system launcher.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using SelneNex.Models;

namespace SelneNex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAppVersion : ContentPage
    {
        #region "Declaration"
        Status status = new Status();
        #endregion
        #region "Methods"
        public UpdateAppVersion(Status st)
        {
            status = st;
            InitializeComponent();
        }

        private void OnUpdateAppClick(object sender, EventArgs e)
        {
            // The Uri constructor throws unless ErrorMessage holds an absolute address; a null
            // message becomes an empty string here.
            Launcher.OpenAsync(new Uri("" + status.ErrorMessage + ""));
        }
        #endregion
    }
}
