// Stand-in for the FFImageLoading.Forms library (not served by the registry): the image view with
// the properties the app's XAML and code set. It draws nothing; the host's renderer shows Source.
using System;
using System.Collections.Generic;
using FFImageLoading.Cache;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }

    public enum LoadingPriority
    {
        Lowest = -100,
        Low = -50,
        Normal = 0,
        High = 50,
        Highest = 100
    }
}

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        Memory,
        Disk,
        All,
        None
    }
}

namespace FFImageLoading.Forms
{
    /// <summary>XAML gives the priority by name ("Highest") or as a number ("2147483647").</summary>
    public class LoadingPriorityConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            return Enum.Parse(typeof(LoadingPriority), value.Trim());
        }
    }

    public class CachedImage : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CachedImage));

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Unlike FFImageLoading's CachedImage, where each of these is a bindable property, only
        /// Source is bindable in this stub, so a binding cannot target any property from here down.
        /// </summary>
        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource LoadingPlaceholder { get; set; }

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource ErrorPlaceholder { get; set; }

        public Aspect Aspect { get; set; }
        public bool DownsampleToViewSize { get; set; }
        public double DownsampleWidth { get; set; }
        public double DownsampleHeight { get; set; }
        public TimeSpan? CacheDuration { get; set; }
        public int RetryCount { get; set; }
        public int RetryDelay { get; set; }
        public int? LoadingDelay { get; set; }
        [TypeConverter(typeof(LoadingPriorityConverter))]
        public LoadingPriority LoadingPriority { get; set; }
        public CacheType? CacheType { get; set; }
        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();
    }
}
