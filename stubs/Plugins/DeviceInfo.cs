// Stand-in for Plugin.DeviceInfo (not served by the registry): the device is an Android phone.
namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform
    {
        Unknown,
        Android,
        iOS
    }

    public interface IDeviceInfo
    {
        Platform Platform { get; }
    }
}

namespace Plugin.DeviceInfo
{
    using Plugin.DeviceInfo.Abstractions;

    public static class CrossDeviceInfo
    {
        class DeviceInfoImplementation : IDeviceInfo
        {
            public Platform Platform => Platform.Android;
        }

        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();
    }
}
