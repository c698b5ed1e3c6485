// Stand-in for the Android system and the page: starts the MainLauncher activity, then reads the page's
// calls and the back key, a line each.
using Android.Views;
using Android.Webkit;
using Java.Interop;
using System;
using System.Linq;
using System.Reflection;

namespace Android.App
{
    public static class Launcher
    {
        public static Activity Start()
        {
            Type type = typeof(Launcher).Assembly.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Activity activity = (Activity)Activator.CreateInstance(type);
            activity.Create(null);
            return activity;
        }

        static void Main()
        {
            Activity activity = Start();
            WebView webView = (WebView)activity.ContentView;
            Console.WriteLine("loaded " + webView.Url);
            string line;
            while (!activity.IsFinishing && (line = Console.ReadLine()) != null)
            {
                if (line == "back")
                {
                    webView.Scripts.Clear();
                    bool consumed = activity.OnKeyDown(Keycode.Back, new KeyEvent());
                    Console.WriteLine("consumed: " + consumed + ", finishing: " + activity.IsFinishing);
                    webView.Scripts.ForEach(Console.WriteLine);
                    continue;
                }
                // "Name arg1 arg2 ..." is the page's call window.interface.Name(arg1, arg2, ...).
                string[] call = line.Split(' ', 2);
                object bridge = webView.JavascriptInterfaces["interface"];
                MethodInfo method = bridge.GetType().GetMethods().FirstOrDefault(m => m.GetCustomAttribute<ExportAttribute>()?.Name == call[0] && m.IsDefined(typeof(JavascriptInterfaceAttribute)));
                ParameterInfo[] parameters = method?.GetParameters() ?? [];
                // The split limit keeps spaces inside the last argument: with one string
                // parameter, "EchoAlert Hello world" passes "Hello world" as a single argument.
                string[] args = call.Length == 1 ? [] : call[1].Split(' ', Math.Max(parameters.Length, 1));
                if (method == null || args.Length != parameters.Length)
                {
                    Console.WriteLine("interface has no " + call[0] + " of " + args.Length + " arguments");
                    continue;
                }
                // Each argument is converted from text to its parameter's type with
                // Convert.ChangeType.
                object result = method.Invoke(bridge, args.Select((a, i) => Convert.ChangeType(a, parameters[i].ParameterType)).ToArray());
                if (method.ReturnType != typeof(void))
                {
                    Console.WriteLine(result ?? "null");
                }
            }
        }
    }
}
