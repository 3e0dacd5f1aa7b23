/*
 * Collects up to six profile photos, held as file paths in imgpath1 to imgpath6.
 * profileimageselected_Global names the slot that the next pick, edit or delete acts on: tap
 * handlers set it, then either ImageSelction opens the gallery or DisplayProfileImageOptions
 * toggles that slot's delete overlay, and both the picker and the Imageselected message write into
 * that slot. After each change CountImages refreshes the n/6 counter. Continue needs slot 1 and
 * Helperclass.CheckProfileImage1 before BasicInfo is pushed; a gender-preference popup and an
 * instructions panel slide in and out with TranslateTo.
 */
using Xamarin.Forms;
using SQLite;
using System.IO;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Newtonsoft.Json;
using CrashlyticsKit;
using Plugin.DeviceInfo;
using Plugin.Media;
using Xamarin.Essentials;

namespace Quadator
{
    public partial class ImagePicker : ContentPage
    {
        /// <summary>
        /// While the gender popup is open this is true, and every slot tap is ignored.
        /// </summary>
        bool IsPopupisopen;
        public List<ListOption> myoptions { get; set; }
        public List<ListOption> Genderlist { get; set; }
        public string Email { get; set; }
        public ListOption selectedgenderpreference { get; set; }
        /// <summary>
        /// Image file name chosen from the gender option: male_1.png, female_1.png or group.png.
        /// </summary>
        string selectedgenderimage;
        /// <summary>
        /// A null or empty path marks an empty slot; taps, the Continue checks and CountImages all
        /// test with IsNullOrEmpty.
        /// </summary>
        public string imgpath1, imgpath2, imgpath3, imgpath5, imgpath4, imgpath6, _gender, _openFor, _interestedIn;
        /// <summary>
        /// Set when a slot is deleted and cleared when a new image fills that slot.
        /// </summary>
        bool imgpath1deleted, imgpath2deleted, imgpath3deleted, imgpath4deleted, imgpath5deleted, imgpath6deleted;
        /// <summary>
        /// Last FileResult returned by the gallery picker; null after a cancelled pick.
        /// </summary>
        FileResult profileimageselected;
        public ImagePicker()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Fills whichever slot profileimageselected_Global names with the sent file, so the
            // slot must be chosen before the message arrives; with the initial 0 no case matches
            // and only the counter is refreshed. Unlike the gallery path, this handler loads the
            // image from the file path.
            MessagingCenter.Subscribe<object, FileResult>(this, "Imageselected", (sender, arg) => {
                switch (profileimageselected_Global)
                {
                    case 1:
                        imgpath1 = arg.FullPath;
                        profleImg_1.Source = ImageSource.FromFile(imgpath1);
                        // Only slot 1 also updates Emailvalidation from
                        // Helperclass.CheckProfileImage1.
                        Emailvalidation.IsVisible = !Helperclass.CheckProfileImage1();
                        UnSelectedImages_1.IsVisible = false;
                        imgpath1deleted = false;
                        break;
                    case 2:
                        imgpath2 = arg.FullPath;
                        profleImg_2.Source = ImageSource.FromFile(imgpath2);
                        UnSelectedImages_2.IsVisible = false;
                        imgpath2deleted = false;
                        break;
                    case 3:
                        imgpath3 = arg.FullPath;
                        profleImg_3.Source = ImageSource.FromFile(imgpath3);
                        UnSelectedImages_3.IsVisible = false;
                        imgpath3deleted = false;
                        break;
                    case 4:
                        imgpath4 = arg.FullPath;
                        profleImg_4.Source = ImageSource.FromFile(imgpath4);
                        UnSelectedImages_4.IsVisible = false;
                        imgpath4deleted = false;
                        break;
                    case 5:
                        imgpath5 = arg.FullPath;
                        profleImg_5.Source = ImageSource.FromFile(imgpath5);
                        UnSelectedImages_5.IsVisible = false;
                        imgpath5deleted = false;
                        break;
                    case 6:
                        imgpath6 = arg.FullPath;
                        profleImg_6.Source = ImageSource.FromFile(imgpath6);
                        UnSelectedImages_6.IsVisible = false;
                        imgpath6deleted = false;
                        break;

                }
                CountImages();
            });
            // initializing profile image with null value
            imgpath1 = null;
            imgpath2 = null;
            imgpath3 = null;
            imgpath4 = null;
            imgpath5 = null;
            imgpath6 = null;
            IsPopupisopen = false;
            // ImageDeletePopUp is held on Helperclass rather than on this page; it starts hidden
            // whenever this page is built.
            Helperclass.ImageDeletePopUp.IsVisible = false;
            // Stored images are loaded after the slots are cleared, so they fill the empty state
            // rather than being cleared again.
            GetPlaceholderimages();
        }
        /// <summary>
        /// 0 until a slot is chosen, then 1 to 6; it keeps the last slot chosen after the action
        /// finishes.
        /// </summary>
        int profileimageselected_Global = 0;
        protected override bool OnBackButtonPressed()
        {
            // Back is swallowed whether the popup is open or not.
            return true;
        }
        /// <summary>
        /// An empty slot opens the gallery and a filled one toggles its delete overlay. The other
        /// five tap handlers follow the same rule for their own slots.
        /// </summary>
        private void Image1_Tapped(object sender, EventArgs e)
        {
            if (IsPopupisopen)
            {

            }
            else
            {
                if (string.IsNullOrEmpty(imgpath1) == true)
                {
                    profileimageselected_Global = 1;
                    ImageSelction();
                }
                else
                {
                    profileimageselected_Global = 1;
                    DisplayProfileImageOptions(profileimageselected_Global);
                }

            }

        }
        private void Image2_Tapped(object sender, EventArgs e)
        {
            if (IsPopupisopen)
            {

            }
            else
            {
                if (string.IsNullOrEmpty(imgpath2) == true)
                {
                    profileimageselected_Global = 2;
                    ImageSelction();
                }
                else
                {
                    profileimageselected_Global = 2;
                    DisplayProfileImageOptions(profileimageselected_Global);
                }
            }
        }
        private void Image3_Tapped(object sender, EventArgs e)
        {
            if (IsPopupisopen)
            {

            }
            else
            {
                if (string.IsNullOrEmpty(imgpath3) == true)
                {
                    profileimageselected_Global = 3;
                    ImageSelction();
                }
                else
                {
                    profileimageselected_Global = 3;
                    DisplayProfileImageOptions(profileimageselected_Global);
                }
            }

        }
        private void Image4_Tapped(object sender, EventArgs e)
        {
            if (IsPopupisopen)
            {

            }
            else
            {
                if (string.IsNullOrEmpty(imgpath4) == true)
                {
                    profileimageselected_Global = 4;
                    ImageSelction();
                }
                else
                {
                    profileimageselected_Global = 4;
                    DisplayProfileImageOptions(profileimageselected_Global);
                }
            }

        }
        private void Image5_Tapped(object sender, EventArgs e)
        {
            if (IsPopupisopen)
            {

            }
            else
            {
                if (string.IsNullOrEmpty(imgpath5) == true)
                {
                    profileimageselected_Global = 5;
                    ImageSelction();
                }
                else
                {
                    profileimageselected_Global = 5;
                    DisplayProfileImageOptions(profileimageselected_Global);
                }
            }

        }
        private void Image6_Tapped(object sender, EventArgs e)
        {
            if (IsPopupisopen)
            {
            }
            else
            {
                if (string.IsNullOrEmpty(imgpath6) == true)
                {
                    profileimageselected_Global = 6;
                    ImageSelction();
                }
                else
                {
                    profileimageselected_Global = 6;
                    DisplayProfileImageOptions(profileimageselected_Global);
                }
            }
        }


        /// <summary>
        /// Places each stored profile image by its sortOrder, 1 to 6; other sortOrder values are
        /// skipped, and when two images share a sortOrder the later one stays. Nothing is loaded
        /// when Helperclass.getUserdetail() returns null, but the counter is refreshed either way.
        /// </summary>
        public void GetPlaceholderimages()
        {
            if (Helperclass.getUserdetail() != null)
            {
                if (Constants.LoginUser.profileImages.Any())
                {
                    foreach (ProfileImage profile in Constants.LoginUser.profileImages)
                    {
                        int s = profile.sortOrder;
                        string path = profile.imagePath;
                        if (s == 1)
                        {
                            imgpath1 = path;
                            // Stored images are loaded from file, while gallery picks are shown
                            // from a stream.
                            profleImg_1.Source = ImageSource.FromFile(path);
                            UnSelectedImages_1.IsVisible = false;

                        }
                        if (s == 2)
                        {
                            imgpath2 = path;
                            profleImg_2.Source = ImageSource.FromFile(path);
                            UnSelectedImages_2.IsVisible = false;
                        }
                        if (s == 3)
                        {
                            imgpath3 = path;
                            profleImg_3.Source = ImageSource.FromFile(path);
                            UnSelectedImages_3.IsVisible = false;
                        }
                        if (s == 4)
                        {
                            imgpath4 = path;
                            profleImg_4.Source = ImageSource.FromFile(path);
                            UnSelectedImages_4.IsVisible = false;
                        }
                        if (s == 5)
                        {
                            imgpath5 = path;
                            profleImg_5.Source = ImageSource.FromFile(path);
                            UnSelectedImages_5.IsVisible = false;
                        }
                        if (s == 6)
                        {
                            imgpath6 = path;
                            profleImg_6.Source = ImageSource.FromFile(path);
                            UnSelectedImages_6.IsVisible = false;
                        }
                    }
                }
            }
            CountImages();
        }

        //checking whether image is picked or not

        protected async void ImageSelction()
        {
            try
            {
                // Picking needs internet access and both storage permissions; if either permission
                // is refused, the permission page is pushed and no pick happens.
                if(Xamarin.Essentials.Connectivity.NetworkAccess== NetworkAccess.Internet)
                {
                    PermissionStatus status = await Permissions.RequestAsync<Permissions.StorageRead>();
                    PermissionStatus status2 = await Permissions.RequestAsync<Permissions.StorageWrite>();
                    if (status == PermissionStatus.Granted && status2 == PermissionStatus.Granted)
                    {
                        await Task.Delay(1000);
                        try
                        {
                            // Returns null when the user cancels, which leaves every slot as it
                            // was; errors from the picker are recorded.
                            profileimageselected = await MediaPicker.PickPhotoAsync(); // pick the image from gallery
                            if (profileimageselected != null)
                            {
                                // The local copy is captured by each stream factory below, so a
                                // slot's image source keeps reopening this file even after a later
                                // pick replaces profileimageselected.
                                var picked = profileimageselected;
                                if (profileimageselected_Global == 1)
                                {
                                    // FullPath is the value that the later delete, Continue and
                                    // counter checks read.
                                    imgpath1 = profileimageselected.FullPath;
                                    profleImg_1.Source = ImageSource.FromStream(() => picked.OpenReadAsync().Result);
                                    Emailvalidation.IsVisible = !Helperclass.CheckProfileImage1();
                                    UnSelectedImages_1.IsVisible = false;
                                    imgpath1deleted = false;
                                }
                                if (profileimageselected_Global == 2)
                                {
                                    imgpath2 = profileimageselected.FullPath;
                                    profleImg_2.Source = ImageSource.FromStream(() => picked.OpenReadAsync().Result);
                                    UnSelectedImages_2.IsVisible = false;
                                    imgpath2deleted = false;
                                }
                                if (profileimageselected_Global == 3)
                                {
                                    imgpath3 = profileimageselected.FullPath;
                                    profleImg_3.Source = ImageSource.FromStream(() => picked.OpenReadAsync().Result);
                                    UnSelectedImages_3.IsVisible = false;
                                    imgpath3deleted = false;
                                }
                                if (profileimageselected_Global == 4)
                                {
                                    imgpath4 = profileimageselected.FullPath;
                                    profleImg_4.Source = ImageSource.FromStream(() => picked.OpenReadAsync().Result);
                                    UnSelectedImages_4.IsVisible = false;
                                    imgpath4deleted = false;
                                }
                                if (profileimageselected_Global == 5)
                                {
                                    imgpath5 = profileimageselected.FullPath;
                                    profleImg_5.Source = ImageSource.FromStream(() => picked.OpenReadAsync().Result);
                                    UnSelectedImages_5.IsVisible = false;
                                    imgpath5deleted = false;
                                }
                                if (profileimageselected_Global == 6)
                                {
                                    imgpath6 = profileimageselected.FullPath;
                                    profleImg_6.Source = ImageSource.FromStream(() => picked.OpenReadAsync().Result);
                                    UnSelectedImages_6.IsVisible = false;
                                    imgpath6deleted = false;
                                }
                            }

                        }
                        catch(Exception e)
                        {
                            CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "imagepicker"));
                        }
                    }
                    else
                    {
                        // Helperclass.CurrentdevicePermission is passed to the permission page as
                        // it stands.
                        await Navigation.PushAsync(new AuthPermissionPage(Helperclass.CurrentdevicePermission));
                    }
                }
                else
                {
                    await DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                    Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("error in selecting images", "imagepicker"));

                }
                // The counter is refreshed after a pick, a cancel, a refused permission or a lost
                // connection; only an exception escaping the steps above skips it.
                CountImages();
            }
            catch (Exception e)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "imagepicker"));
            }
        }

        void OptionSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs args)
        {
            try
            {
                var item = args.SelectedItem as ListOption;
                // Clearing SelectedItem below raises this event again with no item; this return
                // ends that second call.
                if (item == null)
                    return;
                ((ListView)sender).SelectedItem = null;
                // Marks only the tapped option, copies its name into the preference label and
                // rebinds the list so the rows redraw.
                for (int i = 0; i < Genderlist.Count; i++)
                {
                    if (item.name == Genderlist[i].name)
                    {
                        Genderlist[i].isselected = true;
                        genderpreference.Text = item.name;
                    }
                    else
                    {
                        Genderlist[i].isselected = false;
                    }
                }
                onselectedGender.ItemsSource = null;
                onselectedGender.ItemsSource = Genderlist;
                selectedgenderpreference = item;
                // Men, Women and Everyone select the three gender images; any other name keeps the
                // previous image.
                if (item.name == "Men")
                {
                    selectedgenderimage = "male_1.png";
                }
                if (item.name == "Women")
                {
                    selectedgenderimage = "female_1.png";
                }
                if (item.name == "Everyone")
                {
                    selectedgenderimage = "group.png";
                }

                Closepopup();
            }
            catch (Exception e)
            {

                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "imagepicker"));
            }
        }
        //method to save selected details
        private async void Continue_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // The button stays disabled while PerformNextOperation runs, so repeated taps
                // cannot start it twice; setMessage's label change runs alongside on its own
                // thread.
                var button = (Button)sender;
                button.IsEnabled = false;
                setMessage(btnEnter);
                await PerformNextOperation();
                button.IsEnabled = true;
            }
            catch (Exception e1)
            {

                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e1, "imagepicker"));
            }
        }

        async Task PerformNextOperation()
        {
            try
            {
                // Slot 1 is required: if it is empty its marker shows and the method stops. Empty
                // slots 2 to 6 only get their markers shown and do not block.
                if (string.IsNullOrEmpty(imgpath1) == true)
                {
                    UnSelectedImages_1.IsVisible = true;
                    DisplayAlert("Information", Constants.profileimage_emptycheck, "Ok");
                    return;

                }
                if (string.IsNullOrEmpty(imgpath2) == true)
                {
                    UnSelectedImages_2.IsVisible = true;
                }

                if (string.IsNullOrEmpty(imgpath3) == true)
                {
                    UnSelectedImages_3.IsVisible = true;
                }

                if (string.IsNullOrEmpty(imgpath4) == true)
                {
                    UnSelectedImages_4.IsVisible = true;
                }

                if (string.IsNullOrEmpty(imgpath5) == true)
                {
                    UnSelectedImages_5.IsVisible = true;
                }

                if (string.IsNullOrEmpty(imgpath6) == true)
                {
                    UnSelectedImages_6.IsVisible = true;
                }

                // Even with a path in slot 1, Helperclass.CheckProfileImage1 must pass, or the
                // Emailvalidation message shows and navigation stops.
                if (Helperclass.CheckProfileImage1() == false)
                {
                    Emailvalidation.IsVisible = true;
                    DisplayAlert("Information", Constants.first_profileimage_email_not_found, "Ok");
                    return;
                }

                // After a 500 ms pause BasicInfo is pushed; the slide direction is the reverse of
                // the back button's, from right on iOS and from left on Android, and other
                // platform values push nothing.
                await Task.Delay(500);
                if (App.currentPlatform == "iOS")
                {
                    (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                    await App.MainNavigationPage.PushAsync(new BasicInfo());
                }
                if (App.currentPlatform == "Android")
                {
                    (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromLeft;
                    await App.MainNavigationPage.PushAsync(new BasicInfo());
                }
            }
            catch (Exception e)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "imagepicker"));
            }
        }

        private async void Back_Clicked(object sender, System.EventArgs e)
        {
            try
            {


                var button = (Button)sender;
                // The button is not re-enabled here, since the page is being popped.
                button.IsEnabled = false;
                if (App.currentPlatform == "iOS")
                {
                    (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromLeft;
                    await App.MainNavigationPage.PopAsync(true);
                }
                if (App.currentPlatform == "Android")
                {
                    (this.Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
                    await App.MainNavigationPage.PopAsync(true);
                }
            }
            catch (Exception e1)
            {

                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e1, "imagepicker"));
            }
        }
        #region genderpopup
        void Showpopup()
        {
            try
            {
                // Opening sets the flag that blocks slot taps. The popup is 90% of the page width,
                // e.g. 360 on a 400-wide page, and slides to y 100 over 400 ms.
                IsPopupisopen = true;
                Helperclass.ImageDeletePopUp.IsVisible = true;
                var screenwidth = this.Width;
                popup.WidthRequest = screenwidth * 0.9;

                popup.TranslateTo(0, 100, 400, Easing.Linear);
            }
            catch (Exception e)
            {

                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "imagepicker"));
            }
        }
        void onMessageGenderClicked(object sender, System.EventArgs e)
        {
            Showpopup();
        }

        public async void Closepopup()
        {
            try
            {
                IsPopupisopen = false;
                Helperclass.ImageDeletePopUp.IsVisible = false;
                // Clears the flag so slots respond again and slides the popup off to y 1000 on iOS
                // or 550 elsewhere over 400 ms.
                popup.TranslateTo(0, Device.RuntimePlatform == Device.iOS ? 1000 : 550, 400, Easing.Linear);
            }
            catch (Exception e)
            {
                await DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "imagepicker"));
            }
        }
        #endregion
        // to dispay options when user tap on the profile image which is blurr
        public void DisplayProfileImageOptions(int profileimage)
        {
            // Toggles the chosen slot's delete overlay and hides the other five, so no more than
            // one overlay is visible; values outside 1 to 6 change nothing.
            switch (profileimage)
            {
                case 1:
                    if (DeleteImage_1.IsVisible == false)
                    {
                        DeleteImage_1.IsVisible = true;
                    }
                    else
                    {
                        DeleteImage_1.IsVisible = false;
                    }
                    DeleteImage_2.IsVisible = false;
                    DeleteImage_3.IsVisible = false;
                    DeleteImage_4.IsVisible = false;
                    DeleteImage_5.IsVisible = false;
                    DeleteImage_6.IsVisible = false;
                    break;
                case 2:
                    if (DeleteImage_2.IsVisible == false)
                    {
                        DeleteImage_2.IsVisible = true;
                    }
                    else
                    {
                        DeleteImage_2.IsVisible = false;
                    }
                    DeleteImage_1.IsVisible = false;
                    DeleteImage_3.IsVisible = false;
                    DeleteImage_4.IsVisible = false;
                    DeleteImage_5.IsVisible = false;
                    DeleteImage_6.IsVisible = false;
                    break;
                case 3:
                    if (DeleteImage_3.IsVisible == false)
                    {
                        DeleteImage_3.IsVisible = true;
                    }
                    else
                    {
                        DeleteImage_3.IsVisible = false;
                    }
                    DeleteImage_1.IsVisible = false;
                    DeleteImage_2.IsVisible = false;
                    DeleteImage_4.IsVisible = false;
                    DeleteImage_5.IsVisible = false;
                    DeleteImage_6.IsVisible = false;
                    break;
                case 4:
                    if (DeleteImage_4.IsVisible == false)
                    {
                        DeleteImage_4.IsVisible = true;
                    }
                    else
                    {
                        DeleteImage_4.IsVisible = false;
                    }
                    DeleteImage_1.IsVisible = false;
                    DeleteImage_2.IsVisible = false;
                    DeleteImage_3.IsVisible = false;
                    DeleteImage_5.IsVisible = false;
                    DeleteImage_6.IsVisible = false;
                    break;
                case 5:
                    if (DeleteImage_5.IsVisible == false)
                    {
                        DeleteImage_5.IsVisible = true;
                    }
                    else
                    {
                        DeleteImage_5.IsVisible = false;
                    }
                    DeleteImage_1.IsVisible = false;
                    DeleteImage_2.IsVisible = false;
                    DeleteImage_3.IsVisible = false;
                    DeleteImage_4.IsVisible = false;
                    DeleteImage_6.IsVisible = false;
                    break;
                case 6:
                    if (DeleteImage_6.IsVisible == false)
                    {
                        DeleteImage_6.IsVisible = true;
                    }
                    else
                    {
                        DeleteImage_6.IsVisible = false;
                    }
                    DeleteImage_1.IsVisible = false;
                    DeleteImage_2.IsVisible = false;
                    DeleteImage_3.IsVisible = false;
                    DeleteImage_4.IsVisible = false;
                    DeleteImage_5.IsVisible = false;
                    break;

            }
        }
        // to validate a e-mail address.
        public bool EmailValidate(string text)
        {

            // Regex.IsMatch is true when the pattern matches anywhere in the text, unless the
            // pattern anchors itself; a failed match also shows an alert before returning.
            if (!System.Text.RegularExpressions.Regex.IsMatch(text, Helperclass.MatchEmailPattern))
            {
                // return true if the address is not valid
                DisplayAlert("Information", "Please enter valid email adress", "Ok");
                return true;

            }
            else
            {

                return false;
            }
        }

        public void DeletepictureUpload(string filePath)
        {
            // The slot to reset comes from profileimageselected_Global, not from filePath; the
            // delete handlers set that field and pass the same slot's path, which keeps the two in
            // step. Each slot gets its numbered placeholder image, its empty marker, its deleted
            // flag and a null path.
            switch (profileimageselected_Global)
            {
                case 1:
                    profleImg_1.Source = "profileImg_1.png";
                    UnSelectedImages_1.IsVisible = true;
                    imgpath1deleted = true;
                    imgpath1 = null;
                    break;
                case 2:
                    profleImg_2.Source = "profileImg_2.png";
                    UnSelectedImages_2.IsVisible = true;
                    imgpath2deleted = true;
                    imgpath2 = null;
                    break;
                case 3:
                    profleImg_3.Source = "profileImg_3.png";
                    UnSelectedImages_3.IsVisible = true;
                    imgpath3deleted = true;
                    imgpath3 = null;
                    break;
                case 4:
                    profleImg_4.Source = "profileImg_4.png";
                    UnSelectedImages_4.IsVisible = true;
                    imgpath4deleted = true;
                    imgpath4 = null;
                    break;
                case 5:
                    profleImg_5.Source = "profileImg_5.png";
                    UnSelectedImages_5.IsVisible = true;
                    imgpath5deleted = true;
                    imgpath5 = null;
                    break;
                case 6:
                    profleImg_6.Source = "profileImg_6.png";
                    UnSelectedImages_6.IsVisible = true;
                    imgpath6deleted = true;
                    imgpath6 = null;
                    break;

            }
            try
            {


                // The file is removed from disk only if it exists; a failure is recorded and the
                // slot still stays empty.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);    //deleteing the file in path
                }
            }
            catch (Exception e)
            {

                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "imagepicker"));
            }
            CountImages();
        }

        public void setMessage(Label view)
        {
            // Shows Saving, then Continue 500 ms later; the thread only sleeps, and both text
            // changes are posted to the main thread.
            new Thread(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    if (i == 0)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            view.Text = "Saving";
                        });
                        Thread.Sleep(500);
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            view.Text = "Continue";
                        });
                    }
                }
            }).Start();
        }
        void onpencilClicked(object sender, System.EventArgs e)
        {
            // Opens the gender popup only when it is closed; a tap while it is open does nothing.
            if (IsPopupisopen == false)
            {
                Showpopup();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Each appearance resets the instructions panel: hidden, slid to y 500, with the
                // upload page shown.
                Requestnewbonuspopup.IsVisible = false;
                Requestnewbonusopen.TranslateTo(0, 500, 300, Easing.Linear);
                uploadpage.IsVisible = true;
            }
            catch (Exception e)
            {
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "imagepicker"));
            }
        }

        void Instructions_Clicked(object sender, System.EventArgs e)
        {

            // The instructions panel is sized to 80% of the page, e.g. 320 by 640 on a 400 by 800
            // page, slides to y 30, and the upload page is hidden until closerequestnewbonus
            // reverses all three steps.
            Requestnewbonuspopup.IsVisible = true;
            var screenwidth = this.Width;
            var screenheight = this.Height;
            Requestnewbonuspopup.WidthRequest = screenwidth * 0.8;

            Requestnewbonuspopup.HeightRequest = screenheight * 0.8;
            Requestnewbonusopen.TranslateTo(0, 30, 400, Easing.Linear);
            uploadpage.IsVisible = false;
        }
        void closerequestnewbonus(object sender, System.EventArgs e)
        {
            Requestnewbonuspopup.IsVisible = false;
            Requestnewbonusopen.TranslateTo(0, 500, 300, Easing.Linear);
            uploadpage.IsVisible = true;
        }

        void onDelete_1_Clicked(object sender, System.EventArgs e)
        {
            // A delete on an empty slot is ignored; otherwise the slot number is recorded before
            // DeletepictureUpload reads it. The other five delete handlers do the same for their
            // slots.
            if (string.IsNullOrEmpty(imgpath1) == false)
            {
                profileimageselected_Global = 1;
                DeletepictureUpload(imgpath1);
            }
        }

        void onDelete_2_Clicked(object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(imgpath2) == false)
            {
                profileimageselected_Global = 2;
                DeletepictureUpload(imgpath2);
            }
        }
        void onDelete_3_Clicked(object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(imgpath3) == false)
            {
                profileimageselected_Global = 3;
                DeletepictureUpload(imgpath3);
            }
        }
        void onDelete_4_Clicked(object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(imgpath4) == false)
            {
                profileimageselected_Global = 4;
                DeletepictureUpload(imgpath4);
            }
        }
        void onDelete_5_Clicked(object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(imgpath5) == false)
            {
                profileimageselected_Global = 5;
                DeletepictureUpload(imgpath5);
            }
        }
        void onDelete_6_Clicked(object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(imgpath6) == false)
            {
                profileimageselected_Global = 6;
                DeletepictureUpload(imgpath6);
            }
        }
        void onEdit_1_Clicked(object sender, System.EventArgs e)
        {
            // Opens the gallery for slot 1 whether or not it holds an image, and a new pick
            // replaces the path. The other edit handlers work the same way for their slots.
            profileimageselected_Global = 1;
            ImageSelction();
        }
        void onEdit_2_Clicked(object sender, System.EventArgs e)
        {
            profileimageselected_Global = 2;
            ImageSelction();
        }
        void onEdit_3_Clicked(object sender, System.EventArgs e)
        {
            profileimageselected_Global = 3;
            ImageSelction();
        }
        void onEdit_4_Clicked(object sender, System.EventArgs e)
        {
            profileimageselected_Global = 4;
            ImageSelction();
        }
        void onEdit_5_Clicked(object sender, System.EventArgs e)
        {
            profileimageselected_Global = 5;
            ImageSelction();
        }
        void onEdit_6_Clicked(object sender, System.EventArgs e)
        {
            profileimageselected_Global = 6;
            ImageSelction();
        }

        async void profilePic_imageUploader_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                var button = (Button)sender;
                button.IsEnabled = false;
                setMessage(btnEnter);
                // Same label change as Continue, but this button pops the page instead of pushing
                // the next one.
                await Navigation.PopAsync();
                button.IsEnabled = true;
            }
            catch (Exception e1)
            {

                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e1, "imagepicker"));
            }
        }

        async void OnCancel_Clicked(object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// The counter shows how many slots are filled: only slots 1 and 4 filled reads "2/6".
        /// </summary>
        void CountImages()
        {
            int filled = new[] { imgpath1, imgpath2, imgpath3, imgpath4, imgpath5, imgpath6 }.Count(path => !string.IsNullOrEmpty(path));
            // The counter switches to the filled colour as soon as any slot holds a path.
            profilePic_imageupload1.TextColor = Color.FromHex(filled > 0 ? "#551d5b" : "#aeaeae");
            profilePic_imageupload1.Text = filled + "/6";
        }
        void Delpoup_Removeclicked(System.Object sender, System.EventArgs e)
        {
            // Hides the delete popup held on Helperclass and all six overlays.
            Helperclass.ImageDeletePopUp.IsVisible = false;
            DeleteImage_1.IsVisible = false;
            DeleteImage_2.IsVisible = false;
            DeleteImage_3.IsVisible = false;
            DeleteImage_4.IsVisible = false;
            DeleteImage_5.IsVisible = false;
            DeleteImage_6.IsVisible = false;
        }
    }
}
