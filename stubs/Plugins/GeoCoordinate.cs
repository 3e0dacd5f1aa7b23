// Stand-in for GeoCoordinatePortable (not served by the registry): the app only names the type.
namespace GeoCoordinatePortable
{
    public class GeoCoordinate
    {
    }
}
