/*
 * Hosts a bundled HTML/JavaScript app in a full-screen WebView and exposes a bridge object through
 * which page script reads version strings, reports its page depth, shows toasts, checks
 * connectivity and stores or clears auth credentials. Static fields carry state between the
 * activity and the bridge. The page count that script writes through the bridge is read by
 * OnKeyDown to decide whether Back is handed to the page's EnginePageBack or to default handling.
 * Xamarin.Essentials is initialized in OnCreate, and the bridge's connectivity and secure-storage
 * calls depend on that.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.AppCompat.App;
using Java.Interop;
using Java.Lang;
using System;
using System.Collections.Generic;
using static Android.OS.StrictMode;
using static System.Net.WebRequestMethods;

namespace SnappyApp
{
    /// <summary>
    /// Listing ScreenSize and Orientation in ConfigurationChanges keeps the activity from being
    /// recreated on those changes, so the WebView and its loaded page survive.
    /// </summary>
    [Activity(Label = "@string/app_name", Icon = "@mipmap/ic_launcher", Theme = "@style/AppTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        public static string engineInstallSource = "app";
        /// <summary>
        /// Read once when the class is first used, then returned unchanged by the bridge getters.
        /// </summary>
        public static string engineAppVersion = Xamarin.Essentials.VersionTracking.CurrentVersion;
        public static string engineSystemVersion = Xamarin.Essentials.DeviceInfo.VersionString;
        Android.Webkit.WebView mWebview;
        /// <summary>
        /// Written only by script through EnginePageCount. A value above 1 makes Back navigate
        /// inside the page instead of leaving it.
        /// </summary>
        public static int enginePageCount = 0;
        public static string photoPath;
        public static string photoBase64 = "";
        public static int photoRotation = 0;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            
            base.OnCreate(savedInstanceState);
            // Must precede any Xamarin.Essentials use, including the bridge's connectivity and
            // secure-storage calls.
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);

            mWebview = new Android.Webkit.WebView(this);
            mWebview.Settings.JavaScriptEnabled = true;
            mWebview.Settings.DomStorageEnabled = true;
            mWebview.Settings.BuiltInZoomControls = false;
            mWebview.Settings.DisplayZoomControls = false;
            mWebview.Settings.CacheMode = Android.Webkit.CacheModes.NoCache;
            // Script reaches the bridge as window.interface; only methods marked with both
            // JavascriptInterface and Export are callable from the page.
            mWebview.AddJavascriptInterface(new JavaScriptInterface(), "interface");
            // The file URL under android_asset loads index.html from the APK's Assets/Content
            // folder.
            mWebview.LoadUrl("file:///android_asset/Content/index.html");
            SetContentView(mWebview);
        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Forwarding lets Xamarin.Essentials complete permission requests it started before
            // the base class handles the result.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // With a count of 3, Back runs EnginePageBack in the page and returns true to consume
            // the key. With 1 or 0, the key falls through to the default behaviour.
            if ((keyCode == Keycode.Back) && (MainActivity.enginePageCount > 1))
            {
                mWebview.EvaluateJavascript("javascript: EnginePageBack();", null);
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }

        public class JavaScriptInterface : Java.Lang.Object
        {
            [JavascriptInterface]
            [Export("EngineGetInstallSource")]
            public string EngineGetInstallSource()
            {
                return engineInstallSource;
            }
            [JavascriptInterface]
            [Export("EngineGetAppVersion")]
            public string EngineGetAppVersion()
            {
                return engineAppVersion;
            }
            [JavascriptInterface]
            [Export("SystemGetSystemVersion")]
            public string SystemGetSystemVersion()
            {
                return engineSystemVersion;
            }
            [JavascriptInterface]
            [Export("EnginePageCount")]
            public void EnginePageCount(int value)
            {
                enginePageCount = value;
            }
            [JavascriptInterface]
            [Export("EchoAlert")]
            public void EchoAlert(string data)
            {
                Toast.MakeText(Android.App.Application.Context, data, ToastLength.Short).Show();
            }
            [JavascriptInterface]
            [Export("CheckConnect")]
            public int CheckConnect()
            {
                // Returns 1 only for full Internet access. Local-only, constrained or unknown
                // access returns 0 and also shows a toast.
                int result = 0;
                var networkStatus = Xamarin.Essentials.Connectivity.NetworkAccess;
                if (networkStatus == Xamarin.Essentials.NetworkAccess.Internet)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                    Toast.MakeText(Android.App.Application.Context, "Соединение к интернету отсутствует.", ToastLength.Short).Show();
                }
                return result;
            }
            [JavascriptInterface]
            [Export("SystemAuthSet")]
            public void SystemAuthSet(string uid, string token)
            {
                // The stores happen in async AuthSet, so this returns to script before both values
                // are necessarily saved.
                AuthSet(uid, token);
            }
            [JavascriptInterface]
            [Export("SystemAuthGetUid")]
            public string SystemAuthGetUid()
            {
                // Waits for the secure-storage read, which gives null when the key was never set.
                return Xamarin.Essentials.SecureStorage.GetAsync("auth_uid").Result;
            }
            [JavascriptInterface]
            [Export("SystemAuthGetToken")]
            public string SystemAuthGetToken()
            {
                return Xamarin.Essentials.SecureStorage.GetAsync("auth_token").Result;
            }
            [JavascriptInterface]
            [Export("SystemAuthOff")]
            public void SystemAuthOff()
            {
                // Removes just the two auth keys. KeysDeleteAll, by contrast, wipes every entry
                // this app holds in secure storage.
                Xamarin.Essentials.SecureStorage.Remove("auth_uid");
                Xamarin.Essentials.SecureStorage.Remove("auth_token");
            }
            [JavascriptInterface]
            [Export("KeysDeleteAll")]
            public void KeysDeleteAll()
            {
                Xamarin.Essentials.SecureStorage.RemoveAll();
            }
        }
        /// <summary>
        /// Saves the uid first and awaits it, then saves the token under its own key.
        /// </summary>
        public static async void AuthSet(string uid, string token)
        {
            await Xamarin.Essentials.SecureStorage.SetAsync("auth_uid", uid);
            await Xamarin.Essentials.SecureStorage.SetAsync("auth_token", token);
        }
    }
}
