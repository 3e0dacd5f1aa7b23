// Stand-in for Plugin.Media (not served by the registry): the photo picker returns the file that
// the user (through the host) or a test named in NextPhotoPath, once; with none named it is
// cancelled and returns null.
using System.IO;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Small,
        Medium,
        Large,
        Full
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream()
        {
            return File.OpenRead(Path);
        }
    }

    public interface IMedia
    {
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}

namespace Plugin.Media
{
    using Plugin.Media.Abstractions;

    public class MediaImplementation : IMedia
    {
        public string NextPhotoPath { get; set; }

        public bool IsPickPhotoSupported => true;

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            var path = NextPhotoPath;
            NextPhotoPath = null;
            return Task.FromResult(path == null ? null : new MediaFile(path));
        }
    }

    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }
}
