// Stand-in for Mono.Android's Android.App: the app's context, an activity with its window and its
// runtime permissions, and a dialog that a phone's screen would show. Granted permissions and the
// answers to permission requests come from whoever plays the device and the person.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Content.PM;
using Android.Views;

namespace Android.App
{
    public class Application
    {
        /// <summary>
        /// The app's context: here, the activity that was started last.
        /// </summary>
        public static Context Context { get; internal set; }
    }

    public class Activity : Context
    {
        public Activity()
        {
            Application.Context = this;
            // A device gives its app a personal folder before the app starts.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify));
        }

        public Window Window { get; } = new Window();

        /// <summary>
        /// Played by the device: the Android names of the permissions the user has granted.
        /// </summary>
        public ISet<string> GrantedPermissions { get; } = new HashSet<string>();

        /// <summary>
        /// For the person: the permissions and the code of the last request, to answer it.
        /// </summary>
        public string[] RequestedPermissions { get; private set; }
        public int RequestCode { get; private set; }

        public Permission CheckSelfPermission(string permission)
        {
            return GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;
        }

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            RequestedPermissions = permissions;
            RequestCode = requestCode;
        }
    }

    public class Dialog : Java.Lang.Object
    {
        public Dialog(Context context)
        {
        }

        /// <summary>
        /// For the person: the dialog shown last, as the screen shows it.
        /// </summary>
        public static Dialog Shown { get; private set; }

        public Window Window { get; } = new Window();

        public View ContentView { get; private set; }

        public bool Cancelable { get; private set; } = true;

        public bool IsShowing { get; private set; }

        readonly ISet<int> features = new HashSet<int>();

        public bool RequestWindowFeature(int featureId)
        {
            return features.Add(featureId);
        }

        public void SetContentView(View view)
        {
            ContentView = view;
        }

        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        public void Show()
        {
            IsShowing = true;
            Shown = this;
        }

        public void Dismiss()
        {
            IsShowing = false;
        }

        public event EventHandler CancelEvent;

        /// <summary>
        /// What the back key or a touch outside does to a cancelable dialog: tells of it, then
        /// dismisses the dialog.
        /// </summary>
        public void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }
    }
}
