// Stand-in for Plugin.Geolocator (not served by the registry): the GPS position comes from the
// setting QUADATOR_GPS ("latitude,longitude", invariant culture), default 40.7128,-74.006.
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }
        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
    }
}

namespace Plugin.Geolocator
{
    using Plugin.Geolocator.Abstractions;

    public static class CrossGeolocator
    {
        class GeolocatorImplementation : IGeolocator
        {
            public double DesiredAccuracy { get; set; }

            /// <summary>
            /// Unlike the plugin, which queries the location service and honours timeout and token,
            /// this ignores all arguments and DesiredAccuracy and completes at once.
            /// </summary>
            public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
            {
                var parts = (Environment.GetEnvironmentVariable("QUADATOR_GPS") ?? "40.7128,-74.006").Split(',');
                return Task.FromResult(new Position
                {
                    Latitude = double.Parse(parts[0], CultureInfo.InvariantCulture),
                    Longitude = double.Parse(parts[1], CultureInfo.InvariantCulture)
                });
            }
        }

        public static IGeolocator Current { get; } = new GeolocatorImplementation();
    }
}
