// Stand-in for the Android host (Mono.Android, AndroidX.AppCompat, Java.Interop): what src/ uses.
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.App
{
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Activity : Context
    {
        public View ContentView { get; private set; }
        public bool IsFinishing { get; private set; }

        internal void Create(Bundle savedInstanceState) => OnCreate(savedInstanceState);
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }
        public void SetContentView(View view) => ContentView = view;
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
        /// <summary>
        /// Here the back key finishes the activity as soon as it goes down; on Android the default
        /// OnKeyDown only starts tracking the back key, and the activity finishes when the key
        /// comes up.
        /// </summary>
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // Back leaves the activity by default.
            if (keyCode == Keycode.Back)
            {
                IsFinishing = true;
                return true;
            }
            return false;
        }
    }

    public static class Application
    {
        public static Context Context { get; } = new();
    }
}

namespace Android.Content
{
    public class Context
    {
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 1,
        ScreenSize = 2
    }

    public enum ScreenOrientation
    {
        Portrait
    }

    public enum Permission
    {
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public class StrictMode
    {
    }
}

namespace Android.Runtime
{
    public class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.Views
{
    public enum Keycode
    {
        Back
    }

    public class KeyEvent
    {
    }

    public class View
    {
    }
}

namespace Android.Webkit
{
    public class WebView : View
    {
        public WebSettings Settings { get; } = new();
        public Dictionary<string, Java.Lang.Object> JavascriptInterfaces { get; } = new();
        public string Url { get; private set; }
        public string Page { get; private set; }
        public List<string> Scripts { get; } = new();

        public WebView(Context context)
        {
        }
        public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) => JavascriptInterfaces[interfaceName] = obj;
        public void LoadUrl(string url)
        {
            // file:///android_asset/X is the build output's Assets/X.
            Url = url;
            Page = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", url.Replace("file:///android_asset/", "")));
        }
        /// <summary>
        /// Only records the script; unlike Android, nothing is run and the callback is never
        /// called.
        /// </summary>
        public void EvaluateJavascript(string script, IValueCallback resultCallback) => Scripts.Add(script);
    }

    public class WebSettings
    {
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; } = true;
        public CacheModes CacheMode { get; set; }
    }

    public enum CacheModes
    {
        NoCache = 1
    }

    public interface IValueCallback
    {
    }

    public class JavascriptInterfaceAttribute : Attribute
    {
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short
    }

    public class Toast
    {
        string text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
        /// <summary>
        /// Writes the text to the console instead of showing it on screen.
        /// </summary>
        public void Show() => Console.WriteLine(text);
    }
}

namespace Android.Graphics
{
}

namespace Android.Provider
{
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity
    {
    }
}

namespace Java.Interop
{
    public class ExportAttribute : Attribute
    {
        public string Name { get; }

        public ExportAttribute(string name) => Name = name;
    }
}

namespace Java.Lang
{
    public class Object
    {
    }
}
