// Stands in for the phone's side of Xamarin.Essentials: only a phone answers these calls.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        /// <summary>The build installed on this stand-in phone.</summary>
        public static string CurrentBuild { get; set; }
    }

    public static class Launcher
    {
        /// <summary>The last address the phone opened.</summary>
        public static Uri Opened { get; private set; }

        public static Task OpenAsync(Uri uri)
        {
            Opened = uri;
            Console.WriteLine("opens " + uri);
            return Task.CompletedTask;
        }
    }
}
