using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using CrashlyticsKit;
using Plugin.Geolocator;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Quadator
{
    public static class Helperclass
    {
        #region Errors and logging
        /// <summary>
        /// Wraps a caught exception with the page or method it came from, for the crash report.
        /// </summary>
        public static Exception GenerateExceptionData(Exception ex, string source)
        {
            return new Exception(source + ": " + ex?.Message, ex);
        }

        /// <summary>
        /// Turns an error text (a server error code or a description) into a crash report.
        /// </summary>
        public static Exception GenerateExceptionData(string message, string source)
        {
            return new Exception(source + ": " + message);
        }

        /// <summary>
        /// level is the NLog level name: Trace, Debug, Info, Warn, Error or Fatal.
        /// </summary>
        public static void LogData(string message, string level)
        {
            var logger = CrossLoggingService.Current;
            switch (level)
            {
                case "Trace": logger.Trace(message); break;
                case "Debug": logger.Debug(message); break;
                case "Warn": logger.Warn(message); break;
                case "Error": logger.Error(message); break;
                case "Fatal": logger.Fatal(message); break;
                default: logger.Info(message); break;
            }
        }
        #endregion

        #region Shared preferences
        public static void SaveInSharedPref(string key, string value)
        {
            Preferences.Set(key, value);
        }

        /// <summary>
        /// Returns an empty string when nothing is saved under the key.
        /// </summary>
        public static string GetFromSharedPref(string key)
        {
            return Preferences.Get(key, "");
        }
        #endregion

        #region Session
        /// <summary>
        /// Awaits a server call made on a worker thread. A call that throws comes back as a reply
        /// with error set to the exception's message, as ApiService answers its own failures.
        /// </summary>
        public static async Task<T> CallServer<T>(Func<Task<T>> call) where T : ModelBase, new()
        {
            try
            {
                return await call();
            }
            catch (Exception ex)
            {
                return new T { error = ex.Message };
            }
        }
        /// <summary>
        /// Registers the current push token of the signed-in user with the server, on a worker
        /// thread; once the server took it, it becomes lastDeviceToken. from names the caller.
        /// </summary>
        public static void Registerdevicetoken(string from)
        {
            string token = Constants.DeviceToken;
            new Thread(async () =>
            {
                try
                {
                    LogData("Helperclass:Registerdevicetoken from " + from, "Info");
                    var response = await App.restmanager.RagisterDevicetoken(Constants.LoginUser.id, token, App.currentPlatform.ToLower(), Constants.LoginUser.uuid ?? "", true);
                    if (response.error == null)
                    {
                        Constants.lastDeviceToken = token;
                    }
                    else
                    {
                        Crashlytics.Instance.RecordException(GenerateExceptionData(response.error, "Helperclass:Registerdevicetoken"));
                    }
                }
                catch (Exception ex)
                {
                    Crashlytics.Instance.RecordException(GenerateExceptionData(ex, "Helperclass:Registerdevicetoken"));
                }
            }).Start();
        }

        /// <summary>
        /// Signs the user out on this device when the server no longer knows the account: the
        /// session and saved preferences are cleared and Login is left alone on the stack.
        /// </summary>
        public static void Profiledelete()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    Constants.LoginUser = null;
                    Constants.lastDeviceToken = "";
                    Constants.DeviceTokenReccurence = 0;
                    Preferences.Clear();
                    Constants.unreadmassage = false;
                    App.isAgeAbove25 = App.isFemale = App.isInterestedinmale = App.isInitatedSectionAdded = false;
                    App.isProfileLoadPassComplete = App.didSelectDob = App.didSelectImage = App.isResume = false;
                    App.profilesetupmode = "";
                    PubnubHelper.currentSubscribedChannels = null;
                    var navigation = App.MainNavigationPage.Navigation;
                    App.MainNavigationPage.PushAsync(new Login());
                    for (int index = navigation.NavigationStack.Count - 2; index >= 0; index--)
                    {
                        navigation.RemovePage(navigation.NavigationStack[index]);
                    }
                }
                catch (Exception ex)
                {
                    Crashlytics.Instance.RecordException(GenerateExceptionData(ex, "Helperclass:Profiledelete"));
                }
            });
        }

        /// <summary>
        /// Sends the current GPS position of the signed-in user (or of the saved user id) to the
        /// server and keeps it on LoginUser.
        /// </summary>
        public static async Task LocationStartTracking()
        {
            try
            {
                int userid = Constants.LoginUser?.id ?? 0;
                if (userid <= 0)
                {
                    int.TryParse(GetFromSharedPref(Constants.UseridKey), out userid);
                }
                if (userid <= 0)
                {
                    return;
                }
                var position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(10), null, false);
                if (Constants.LoginUser != null)
                {
                    Constants.LoginUser.Latitude = position.Latitude;
                    Constants.LoginUser.Longitude = position.Longitude;
                }
                var response = await App.restmanager.Updatelocation(userid, position.Latitude, position.Longitude, true);
                if (response.error != null)
                {
                    Crashlytics.Instance.RecordException(GenerateExceptionData(response.error, "Helperclass:LocationStartTracking"));
                }
            }
            catch (Exception ex)
            {
                Crashlytics.Instance.RecordException(GenerateExceptionData(ex, "Helperclass:LocationStartTracking"));
            }
        }

        public const string MatchEmailPattern = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";

        /// <summary>
        /// The permission the photo pages ask for.
        /// </summary>
        public static string CurrentdevicePermission = "Storage";

        /// <summary>
        /// The shared dimming overlay shown under the photo pages' popups.
        /// </summary>
        public static View ImageDeletePopUp { get; } = new BoxView { Color = Color.FromRgba(0, 0, 0, 0.5), IsVisible = false };

        /// <summary>
        /// The photos may only be used once the signed-in user has a valid e-mail address.
        /// </summary>
        public static bool CheckProfileImage1()
        {
            return Constants.LoginUser != null && Regex.IsMatch(Constants.LoginUser.email ?? "", MatchEmailPattern);
        }

        /// <summary>
        /// The preference update's payload: the user id and the user as JSON, in base64.
        /// </summary>
        public static Task<string> CreateTokenforAPIPuttingDatasavingIdorder(int userid, string data)
        {
            return Task.FromResult(userid + "." + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(data)));
        }

        /// <summary>
        /// Keeps the signed-in user on the device; getUserdetail reads it back.
        /// </summary>
        public static void storeUserdetail()
        {
            System.IO.File.WriteAllText(System.IO.Path.Combine(Constants.AppFolder, Constants._LoginuserfileName), Newtonsoft.Json.JsonConvert.SerializeObject(Constants.LoginUser));
        }

        /// <summary>
        /// The user kept by storeUserdetail, as the signed-in user; null when none is kept.
        /// </summary>
        public static User getUserdetail()
        {
            string file = System.IO.Path.Combine(Constants.AppFolder, Constants._LoginuserfileName);
            if (!System.IO.File.Exists(file))
            {
                return null;
            }
            Constants.LoginUser = Newtonsoft.Json.JsonConvert.DeserializeObject<User>(System.IO.File.ReadAllText(file));
            return Constants.LoginUser;
        }

        public static async Task CheckPermissions(Permission permission)
        {
            await CrossPermissions.Current.RequestPermissionsAsync(permission);
        }
        #endregion

        #region Values
        public static bool IsValidemail(string email)
        {
            return Regex.IsMatch(email ?? "", MatchEmailPattern);
        }

        /// <summary>
        /// Undoes PhoneNumberMaskBehavior: keeps the digits and a leading "+".
        /// </summary>
        public static string GetUnFormattedPhoneNumber(string formatted)
        {
            formatted = (formatted ?? "").Trim();
            string digits = new string(formatted.Where(char.IsDigit).ToArray());
            return formatted.StartsWith("+") ? "+" + digits : digits;
        }

        /// <summary>
        /// Whole years from the date of birth to today.
        /// </summary>
        public static int CalculateAge(DateTime dob)
        {
            int age = DateTime.Today.Year - dob.Year;
            return dob.Date > DateTime.Today.AddYears(-age) ? age - 1 : age;
        }

        /// <summary>
        /// Heights from 4'0'' to 7'11''; Value is feet.inches with two decimals, 5'1'' is 5.01.
        /// </summary>
        public static List<Heights> Getheightlist()
        {
            var heights = new List<Heights>();
            for (int feet = 4; feet <= 7; feet++)
            {
                for (int inch = 0; inch <= 11; inch++)
                {
                    string name = feet + "'" + inch + "''";
                    heights.Add(new Heights { Name = name, display = name, Value = new decimal(feet * 100 + inch, 0, 0, false, 2) });
                }
            }
            return heights;
        }

        public static List<Age> Getheightfeet()
        {
            return Enumerable.Range(4, 4).Select(feet => new Age { Name = feet + "'", Value = feet }).ToList();
        }

        public static List<Age> Getheightinch()
        {
            return Enumerable.Range(0, 12).Select(inch => new Age { Name = inch + "''", Value = inch }).ToList();
        }

        public static List<Age> Getagelist()
        {
            return Enumerable.Range(18, 53).Select(age => new Age { Name = age.ToString(), Value = age }).ToList();
        }

        public static bool Findvalue(string[] values, string value)
        {
            return values.Contains(value);
        }

        /// <summary>
        /// r, g and b from 0 to 1 and the opacity a as "#AARRGGBB".
        /// </summary>
        public static string GetHexString(float r, float g, float b, double a)
        {
            int Byte(double part) => (int)Math.Round(Math.Max(0, Math.Min(1, part)) * 255);
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", Byte(a), Byte(r), Byte(g), Byte(b));
        }

        /// <summary>
        /// A PubNub timetoken counts 100-nanosecond ticks since 1970 (UTC); the result is local time.
        /// </summary>
        public static DateTime TimeStampToDateTime(long timetoken)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddTicks(timetoken).ToLocalTime();
        }
        #endregion
    }
}
