// Stand-in for the platform part of Xamarin.Essentials (its netstandard build throws for every
// member the app calls). Preferences are kept in a JSON file in the user's data folder; the other
// members are plain: online, permissions granted, the photo picker returns the file named for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly object sync = new object();

        static string FilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "Quadator", "preferences.json");

        static Dictionary<string, string> Load()
        {
            return File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        static void Save(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }

        public static bool ContainsKey(string key)
        {
            lock (sync) return Load().ContainsKey(key);
        }

        public static string Get(string key, string defaultValue)
        {
            lock (sync) return Load().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void Set(string key, string value)
        {
            lock (sync)
            {
                var values = Load();
                values[key] = value;
                Save(values);
            }
        }

        public static void Clear()
        {
            lock (sync) Save(new Dictionary<string, string>());
        }
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted,
        Restricted
    }

    public static class Permissions
    {
        public abstract class BasePermission
        {
        }

        public class StorageRead : BasePermission
        {
        }

        public class StorageWrite : BasePermission
        {
        }

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }
    }

    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }

        public Task<Stream> OpenReadAsync()
        {
            return Task.FromResult<Stream>(File.OpenRead(FullPath));
        }
    }

    public static class MediaPicker
    {
        /// <summary>The file the user (through the host) or a test named for the next pick.</summary>
        public static string NextPhotoPath { get; set; }

        /// <summary>Returns the named file once; with none named the pick is cancelled (null).</summary>
        public static Task<FileResult> PickPhotoAsync()
        {
            var path = NextPhotoPath;
            NextPhotoPath = null;
            return Task.FromResult(path == null ? null : new FileResult(path));
        }
    }
}
