/*
 * Runs end-to-end checks: a phone booted against an in-process server must reach the login screen
 * and store a push token, a token refresh must add a device to the signed-in user on the server,
 * and JNI class names must resolve to their binding wrapper types.
 */
using System;
using System.Linq;
using Java.Interop;
using Plugin.PushNotification;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Quadator.Tests
{
    public class StartTests
    {
        [Fact]
        public void ThePhoneStartsTheAndroidHeadAndTheAppShowsLogin()
        {
            using var server = new TestServer();
            Phone.NewProcess(server);
            Quadator.Host.Phone.Boot();
            Phone.WaitFor<Login>();
            // Polls the saved preference until its value has the prefix, rather than reading it
            // once right after the login screen appears.
            Phone.WaitUntil(() => Helperclass.GetFromSharedPref(Constants.MyDeviceIdKey).StartsWith("device-"), "the push token saved");
            Assert.Contains("=== Login ===", TextRenderer.Render());
        }

        [Fact]
        public void ATokenRefreshRegistersTheDeviceOfTheSignedInUser()
        {
            using var server = new TestServer();
            var bob = server.SignupActive("Bob", "bob@x.io", "5550000002", "Male", "Female").Result["data"];
            Phone.SignedIn(server, bob);
            ((PushNotificationImplementation)CrossPushNotification.Current).RaiseTokenRefresh("token-2");
            // Only a device that has both the refreshed token and the android environment counts.
            Phone.WaitUntil(() => server.State.Users[(int)bob["id"]].devices.Any(d => d.deviceId == "token-2" && d.environment == "android"), "the device on the server");
        }

        [Fact]
        public void BindingLookupMapsJniNamesToWrapperTypes()
        {
            // The registration method is found by name and invoked through reflection before any
            // lookup is made.
            Type.GetType("Java.Interop.__TypeRegistrations, JavaInterop").GetMethod("RegisterPackages").Invoke(null, null);
            Assert.Equal("Bindings.FabricSdk.Fabric", TypeManager.GetJavaToManagedType("io/fabric/sdk/android/Fabric").FullName);
            Assert.Equal("Bindings.FabricSdk.Services.Settings.FabricSettings+LazyHolder", TypeManager.GetJavaToManagedType("io/fabric/sdk/android/services/settings/Settings$LazyHolder").FullName);
            // An unknown class inside a bound package and a class outside it both map to null.
            Assert.Null(TypeManager.GetJavaToManagedType("io/fabric/sdk/android/Unknown"));
            Assert.Null(TypeManager.GetJavaToManagedType("com/example/Other"));
        }
    }
}
