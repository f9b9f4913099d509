using System;
using System.IO;
using Android.App;
using Android.Content.PM;
using MelvoTix.Xamarin.Base.Droid;
using Xamarin.Forms.Platform.Android;
using Xunit;

// Singletons and Application.Current are shared, so the test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Plays the device and the app's MainActivity: a phone with a screen and an installed package,
    /// then Forms.Init, Config.Init and an Application, as a MainActivity does.
    /// </summary>
    public class AppFixture : IDisposable
    {
        readonly string home = Path.Combine(Path.GetTempPath(), "base-tests-" + Guid.NewGuid().ToString("N"));

        public Activity Activity { get; }

        public AppFixture()
        {
            // The personal folder, where the database and the properties go, is a temporary one.
            Environment.SetEnvironmentVariable("HOME", home);

            Activity = new Activity { PackageName = "tests.app" };
            Activity.Resources.DisplayMetrics.WidthPixels = 1080;
            Activity.Resources.DisplayMetrics.HeightPixels = 1920;
            Activity.Resources.DisplayMetrics.Density = 3;
            Activity.PackageManager.Install(new PackageInfo { PackageName = "tests.app", VersionName = "2.1", VersionCode = 21 });

            Forms.Init(Activity, null);
            Config.Init(Activity, null);
            StartApplication();
        }

        public void Dispose()
        {
            Directory.Delete(home, true);
        }

        /// <summary>
        /// A new start of the app, as after a restart.
        /// </summary>
        public static Xamarin.Forms.Application StartApplication()
        {
            return new Xamarin.Forms.Application { MainPage = new Xamarin.Forms.ContentPage() };
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
