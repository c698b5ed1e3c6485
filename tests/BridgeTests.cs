/*
 * Drives the app's JavaScript bridge directly from xUnit tests. Each test instance starts the
 * launcher activity, takes the WebView it set as its content view, and calls exported methods on
 * the object registered under the name "interface". The constructor redirects console output into
 * a StringWriter, so the toasts that the stub prints can be asserted. SecureStorage is backed by
 * files here, so a second BridgeTests instance sees values that the first one stored. The sign-in
 * and delete tests rely on that and leave storage cleared through SystemAuthOff or KeysDeleteAll.
 */
using Android.App;
using Android.Views;
using Android.Webkit;
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xunit;

namespace SnappyApp.Tests;

public class BridgeTests
{
    // Each test starts the app, reaches its bridge and reads what it prints.
    readonly Activity activity = Launcher.Start();
    readonly StringWriter printed = new StringWriter();
    WebView WebView => (WebView)activity.ContentView;
    MainActivity.JavaScriptInterface Bridge => (MainActivity.JavaScriptInterface)WebView.JavascriptInterfaces["interface"];

    public BridgeTests()
    {
        // Console.SetOut changes output for the whole process, and the field initializer that runs
        // Launcher.Start finishes before this line, so anything printed during start goes to the
        // previous writer.
        Console.SetOut(printed);
    }

    [Fact]
    public void StartShowsThePageWithTheBridge()
    {
        Assert.True(WebView.Settings.JavaScriptEnabled && WebView.Settings.DomStorageEnabled);
        Assert.False(WebView.Settings.DisplayZoomControls);
        Assert.Equal(CacheModes.NoCache, WebView.Settings.CacheMode);
        Assert.NotNull(Bridge);
        Assert.Contains("function EnginePageBack()", WebView.Page);
    }

    [Fact]
    public void AppInfo()
    {
        Assert.Equal("app", Bridge.EngineGetInstallSource());
        Assert.Equal("1.0", Bridge.EngineGetAppVersion());
        Assert.NotEmpty(Bridge.SystemGetSystemVersion());
    }

    [Fact]
    public void BackGoesBackInThePageWhileItHasMoreThanOnePage()
    {
        // With a page count of 2, the back key is consumed and queues a script instead of
        // finishing; after the count is set to 1 it finishes, so exactly one EnginePageBack script
        // is recorded.
        Bridge.EnginePageCount(2);
        Assert.True(activity.OnKeyDown(Keycode.Back, new KeyEvent()));
        Assert.False(activity.IsFinishing);
        Bridge.EnginePageCount(1);
        activity.OnKeyDown(Keycode.Back, new KeyEvent());
        Assert.True(activity.IsFinishing);
        Assert.Equal(new[] { "javascript: EnginePageBack();" }, WebView.Scripts);
    }

    [Fact]
    public void EchoAlertShowsAToast()
    {
        Bridge.EchoAlert("Hello");
        Assert.Equal("Hello" + Environment.NewLine, printed.ToString());
    }

    [Fact]
    public void CheckConnectFollowsTheNetwork()
    {
        bool online = NetworkInterface.GetIsNetworkAvailable();
        Assert.Equal(online ? 1 : 0, Bridge.CheckConnect());
        // When offline, CheckConnect prints the notice through a toast; when online it prints
        // nothing.
        Assert.Equal(online ? "" : "Соединение к интернету отсутствует." + Environment.NewLine, printed.ToString());
    }

    [Fact]
    public void SignInIsStoredAcrossStartsUntilOff()
    {
        Bridge.SystemAuthSet("uid1", "token1");
        // A fresh instance runs Launcher.Start again and stands for a restart, so the values must
        // come back from what SecureStorage wrote to disk.
        var restarted = new BridgeTests().Bridge;
        Assert.Equal("uid1", restarted.SystemAuthGetUid());
        Assert.Equal("token1", restarted.SystemAuthGetToken());
        restarted.SystemAuthOff();
        Assert.Null(restarted.SystemAuthGetUid());
        Assert.Null(restarted.SystemAuthGetToken());
    }

    [Fact]
    public async Task KeysDeleteAllRemovesEveryKey()
    {
        Bridge.SystemAuthSet("uid1", "token1");
        // Stores a key the bridge never set, so the test shows that KeysDeleteAll clears every
        // stored key and not just the sign-in ones.
        await SecureStorage.SetAsync("other", "value");
        Bridge.KeysDeleteAll();
        Assert.Null(Bridge.SystemAuthGetUid());
        Assert.Null(Bridge.SystemAuthGetToken());
        Assert.Null(await SecureStorage.GetAsync("other"));
    }
}
