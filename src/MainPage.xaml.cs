/*
 * Defines a XAML page that only loads its markup; App starts on WebPageLoad, not on this page.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SelneNex
{
    [DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {
        #region Constructor
        public MainPage()
        {
            InitializeComponent();
        }
        #endregion
    }
}
