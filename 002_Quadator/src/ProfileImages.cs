/*
 * Wraps a single image source string, src, for one picture.
 */
namespace Quadator
{
    public class ProfileImages
    {
        public string src { get; set; }
    }
}
