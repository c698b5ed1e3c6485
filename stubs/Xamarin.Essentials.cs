// Stand-in for Xamarin.Essentials on Android: what src/ calls. SecureStorage keeps a file a key, so
// values last across starts.
using Android.App;
using Android.Content.PM;
using Android.OS;
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle)
        {
        }
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            // The app asks for no permission.
        }
    }

    public static class VersionTracking
    {
        public static string CurrentVersion { get; } = typeof(VersionTracking).Assembly.GetName().Version.ToString(2);
    }

    public static class DeviceInfo
    {
        public static string VersionString { get; } = Environment.OSVersion.Version.ToString();
    }

    public enum NetworkAccess
    {
        None,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.None;
    }

    /// <summary>
    /// Unlike Xamarin.Essentials, which encrypts values with the Android keystore, this stub keeps
    /// each value as plain text in a file named by its key.
    /// </summary>
    public static class SecureStorage
    {
        static readonly string Folder = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SnappyApp")).FullName;

        public static Task<string> GetAsync(string key)
        {
            string path = Path.Combine(Folder, key);
            return Task.FromResult(File.Exists(path) ? File.ReadAllText(path) : null);
        }
        public static Task SetAsync(string key, string value)
        {
            File.WriteAllText(Path.Combine(Folder, key), value);
            return Task.CompletedTask;
        }
        public static void Remove(string key) => File.Delete(Path.Combine(Folder, key));
        public static void RemoveAll()
        {
            foreach (string path in Directory.GetFiles(Folder))
            {
                File.Delete(path);
            }
        }
    }
}
