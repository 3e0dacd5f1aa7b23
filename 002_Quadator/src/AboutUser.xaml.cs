/*
 * Builds a profile setup page where the user picks photos, up to a configured limit, and writes an
 * about-me text before the carousel moves on. The constructor calls SetInitiateEditMode to fill
 * _profileimages, which Constants.ChangedProfileImages then also points to, and then calls
 * getimages(true) to build one framed tile per entry. While the list is below the limit, its last
 * entry is an "AddButton.png" placeholder shown as an add tile. Tapping a tile picks a photo and
 * stores it in the matching list entry on a background thread; when the add tile was filled, a new
 * placeholder is appended and getimages(false) adds one more add tile on the main thread. Each
 * tile's delete icon removes both the tile and its entry, and the dot indicators and editor
 * handlers are driven by carousel and XAML events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using Rg.Plugins.Popup.Services;
using Plugin.DeviceInfo;
using System.ComponentModel.Design;
using System.Threading;
using System.IO;
using Plugin.Media.Abstractions;
using Plugin.Media;
using FFImageLoading.Forms;

namespace Quadator
{
    public partial class AboutUser : ContentPage
    {
        /// <summary>
        /// Working list of images, one entry per tile in the same order. Below the limit it ends
        /// with the "AddButton.png" placeholder. Tiles find their entry by matching their hidden
        /// label text against imagePath.
        /// </summary>
        public List<ProfileImage> _profileimages;
        /// <summary>
        /// Photo from the latest pick. A tap's background thread reads this field, not a local,
        /// when it stores the file into the list entry.
        /// </summary>
        MediaFile file;
        int id;
        /// <summary>
        /// Set by the tap and remove handlers before calling getimages. False means only one new
        /// add tile is wanted, not a tile for every entry.
        /// </summary>
        bool _isFirstCall;
        /// <summary>
        /// Tile count that getimages checks against Constants.maxProfileImagesCount. The first
        /// build adds one per entry, and the handlers later reset it from the list count.
        /// </summary>
        public int imagecount = 0;

        /// <summary>
        /// SetInitiateEditMode must run before getimages(true), because getimages iterates
        /// _profileimages. If the list was never created, the foreach throws, and the catch only
        /// logs the exception.
        /// </summary>
        public AboutUser()
        {
            InitializeComponent();
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetBackButtonTitle(this, "");
                // XAML bindings on this page resolve against the page's own members.
                this.BindingContext = this;
                SetInitiateEditMode();
                getimages(true);
            }
            catch (Exception e)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "AboutUser"));
            }
        }

        /// <summary>
        /// On iOS, leaving the editor scrolls the page back to the top, undoing the scroll done in
        /// Handle_Focused. The scroll call is not awaited.
        /// </summary>
        void Handle_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                // The platform string is lowercased here, so "iOS" and "ios" both match.
                if (App.currentPlatform.ToLower() == "ios")
                {
                    topscroller.ScrollToAsync(0, 0, false);
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "AboutUser"));
            }
        }


        /// <summary>
        /// On iOS, focusing the editor scrolls the outer scroller to the editor's Y position so the
        /// editor stays in view while typing.
        /// </summary>
        void Handle_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                if (App.currentPlatform.ToLower() == "ios")
                {
                    topscroller.ScrollToAsync(0, editor.Y, false);
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "AboutUser"));
            }
        }

        /// <summary>
        /// Pins the top view's requested height to its current laid-out height, so later layout
        /// passes ask for that same size.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            top.HeightRequest = top.Height;
        }

        /// <summary>
        /// Adds tiles to ProfileStack. With isFirstCall true it builds one tile per entry in
        /// _profileimages. With false it builds a single add tile for a placeholder the caller has
        /// just appended. Each tile is a Frame around a horizontal StackLayout holding the picture,
        /// a hidden key label and a delete icon, with a tap handler for picking a photo and one for
        /// deleting.
        /// </summary>
        private void getimages(bool isFirstCall)
        {
            try
            {
                // Stops once the tile count is above the limit. The false branch does not
                // increment imagecount, so callers set it before calling.
                if (imagecount > Constants.maxProfileImagesCount)
                {
                    return;
                }
                else
                {
                    if (isFirstCall)
                    {
                        // Runs for the placeholder entry as well, so the add tile is built here
                        // together with the photo tiles.
                        foreach (ProfileImage imageurl in _profileimages)
                        {
                            imagecount++;
                            var _stack = new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                BackgroundColor = Color.Transparent,
                                Padding = new Thickness(15, 15, 15, 15)
                            };
                            // The hidden label holds the entry's imagePath. Both handlers look up
                            // the tile's list position by matching this text, so it must stay
                            // equal to the entry's imagePath.
                            var _label = new Label() { Text = imageurl.imagePath, IsVisible = false };
                            // Loads through the image cache at a 100-by-100 downsampled size,
                            // keeps it for 10 days and does not retry a failed load.
                            var _pic = new CachedImage()
                            {
                                Source = imageurl.imagePath,
                                BackgroundColor = Color.Transparent,
                                VerticalOptions = LayoutOptions.Fill,
                                HorizontalOptions = LayoutOptions.Fill,
                                HeightRequest = 100,
                                WidthRequest = 100,
                                DownsampleWidth = 100,
                                DownsampleHeight = 100,
                                CacheDuration = TimeSpan.FromDays(10),
                                RetryCount = 0,
                                RetryDelay = 250,
                                LoadingPlaceholder = "spinner.gif",
                                Aspect = Aspect.AspectFill,
                                DownsampleToViewSize = true,
                                Margin = new Thickness(0, 0, 0, 0)
                            };

                            var _close = new Image()
                            {
                                Source = "delete.png",
                                BackgroundColor = Color.Transparent,
                                Aspect = Aspect.AspectFit,
                                VerticalOptions = LayoutOptions.Start,
                                HorizontalOptions = LayoutOptions.Start,
                                HeightRequest = 30,
                                WidthRequest = 30,
                                Margin = new Thickness(0, 0, 0, 0)
                            };
                            // The handlers read these children by index (0 picture, 1 label, 2
                            // delete icon), so this order must not change.
                            _stack.Children.Add(_pic);
                            _stack.Children.Add(_label);
                            _stack.Children.Add(_close);

                            // A string source becomes a file image source whose ToString gives
                            // "File: " plus the file name. That is how the placeholder tile is
                            // detected here and in the tap handlers.
                            if (_pic.Source.ToString() != "File: AddButton.png")
                            {
                                // isProfileImage is a string compared case-insensitively. An entry
                                // marked "true" gets no visible or enabled delete icon, so it
                                // cannot be removed from this page.
                                if (imageurl.isProfileImage.ToLower()=="true")
                                {
                                    _close.IsVisible = false;
                                    _close.IsEnabled = false;
                                    _stack.Padding = new Thickness(15, 15, 15, 15);
                                    _pic.Margin = new Thickness(0, 0, 0, 0);
                                    _close.Margin = new Thickness(0, 0, 0, 0);
                                }
                                else
                                {
                                    // For a removable photo the delete icon is shown, and its -25
                                    // left margin pulls it onto the photo's edge. The extra top
                                    // margin on the picture leaves room for it.
                                    _close.IsVisible = true;
                                    _close.IsEnabled = true;
                                    _stack.Padding = new Thickness(15, 5, 5, 15);
                                    _pic.Margin = new Thickness(0, 10, 0, 0);
                                    _close.Margin = new Thickness(-25, 0, 0, 0);
                                }
                            }
                            else
                            {
                                // The add tile never shows a delete icon.
                                _close.IsVisible = false;
                                _close.IsEnabled = false;
                                _stack.Padding = new Thickness(15, 15, 15, 15);
                                _pic.Margin = new Thickness(0, 0, 0, 0);
                                _close.Margin = new Thickness(0, 0, 0, 0);
                            }
                            var _frame = new Frame()
                            {
                                Content = _stack,
                                BorderColor = Color.FromHex("#d8d8d8"),
                                CornerRadius = 10,
                                IsClippedToBounds = true,
                                BackgroundColor = Color.White,
                                HasShadow = false,
                                Padding = new Thickness(0, 0, 0, 0)
                            };
                            // Tiles are appended in list order, so ProfileStack's children follow
                            // _profileimages.
                            ProfileStack.Children.Add(_frame);


                            //Tap function and events
                            var _tap = new TapGestureRecognizer();
                            // Picks a photo for this tile. The preview is updated right away, and
                            // the list entry is updated on a background thread.
                            _tap.Tapped += async (s, e) =>
                            {
                                // This compares the platform string exactly, unlike the lowercased
                                // iOS check in the focus handlers.
                                if (App.currentPlatform == "Android")
                                {
                                    // If permission is not yet granted, Storagepermission requests
                                    // it and returns false, so this tap ends and the user has to
                                    // tap again.
                                    var _storagestatus = await Storagepermission();
                                    if (!_storagestatus)
                                    {
                                        return;
                                    }
                                }
                                // The sender is the tile's StackLayout, because the recognizer was
                                // added to it. The casts depend on the child order set when the
                                // tile was built.
                                var _current = (StackLayout)s;
                                var _currentpic = (CachedImage)_current.Children[0];
                                var _label = (Label)_current.Children[1];
                                var _close = (Image)_current.Children[2];

                                if (!CrossMedia.Current.IsPickPhotoSupported)
                                {
                                    await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                                    return;
                                }
                                file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                                {
                                    PhotoSize = PhotoSize.Large
                                });

                                // A cancelled pick returns null and leaves the tile and list
                                // unchanged.
                                if (file == null)
                                    return;

                                //placeholder image is clicked for adding images
                                if (_currentpic.Source.ToString() == "File: AddButton.png")
                                {
                                    // A Count of 1 means the list holds only the placeholder, so
                                    // this photo becomes the only one and keeps no delete icon.
                                    // Otherwise the filled tile gets a delete icon like the other
                                    // photos.
                                    if (_profileimages.Count == 1)
                                    {
                                        _close.IsVisible = false;
                                        _close.IsEnabled = false;
                                        _current.Padding = new Thickness(15, 15, 15, 15); 
                                        _currentpic.Margin = new Thickness(0, 0, 0, 0);
                                        _close.Margin = new Thickness(0, 0, 0, 0);
                                    }
                                    else
                                    {
                                        _close.IsVisible = true;
                                        _close.IsEnabled = true;
                                        _current.Padding = new Thickness(15, 5, 5, 15);
                                        _currentpic.Margin = new Thickness(0, 10, 0, 0);
                                        _close.Margin = new Thickness(-25, 0, 0, 0);
                                    }
                                }

                                // Shows the picked file at once. The tile's source stops being the
                                // placeholder, so a later tap on this tile is treated as a
                                // replacement.
                                _currentpic.Source = ImageSource.FromFile(file.Path);


                                // The list search and update run on a new thread. Label and tile
                                // changes are sent back through Device.BeginInvokeOnMainThread.
                                new Thread(async () =>
                                {
                                    // image_index ends as the 1-based position of the first entry
                                    // whose imagePath equals the tile's label. If no entry
                                    // matches, it ends equal to the list count, which points at
                                    // the last entry.
                                    int image_index = 0;
                                    foreach (ProfileImage pfile in Constants.ChangedProfileImages)
                                    {
                                        image_index++;
                                        if (pfile.imagePath == _label.Text)
                                        {
                                            break;
                                        }
                                    }

                                    // True when the tapped tile was the last entry and there is
                                    // room for more. Example: two photos plus the placeholder give
                                    // Count 3. Tapping the add tile finds index 3, and if 3 is
                                    // below the limit a new placeholder makes Count 4.
                                    if (image_index == _profileimages.Count && _profileimages.Count < Constants.maxProfileImagesCount)
                                    {
                                        // Set to the count the list will have after the Add below.
                                        imagecount = _profileimages.Count + 1;
                                        _profileimages.Add(new ProfileImage() { imagePath = "AddButton.png" });
                                        // False signals that one new add tile must be built below.
                                        _isFirstCall = false;
                                    }
                                    else
                                    {
                                        // Replacing an existing photo adds no entry, so no new
                                        // tile is built.
                                        _isFirstCall = true;
                                    }
                                    // Only the entry that matched the label is updated, before its
                                    // path is changed. The placeholder entry becomes a real photo
                                    // entry here.
                                    Constants.ChangedProfileImages[image_index - 1].file = file;
                                    Constants.ChangedProfileImages[image_index - 1].imagePath = file.Path;
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        // Keeps the hidden label equal to the entry's new path, so
                                        // later taps and deletes on this tile still find the
                                        // entry.
                                        _label.Text = Constants.ChangedProfileImages[image_index - 1].imagePath;
                                    });


                                    if (!_isFirstCall)
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            // getimages builds UI, so it is posted to the main
                                            // thread. It adds the add tile for the placeholder
                                            // appended above.
                                            getimages(_isFirstCall);
                                        });
                                    }
                                }).Start();

                            };
                            _stack.GestureRecognizers.Add(_tap);

                            //remove image events
                            var _close_tap = new TapGestureRecognizer();
                            // Deletes this tile and its list entry after the user confirms.
                            _close_tap.Tapped += async (sc, ec) =>
                            {
                                // A Count of 2 is one photo plus the placeholder. Removing the
                                // last photo is refused with an alert only.
                                if (Constants.ChangedProfileImages.Count == 2)
                                {
                                    await DisplayAlert("Remove", Constants.Remove_lastpic, "Ok");
                                }
                                else
                                {
                                    var _removealert = await DisplayAlert("Remove", Constants.Remove_pic, "Yes", "No");

                                    if (_removealert)
                                    {
                                        // The sender is the delete icon. Its parent StackLayout
                                        // holds the key label at index 1, and that stack's parent
                                        // is the tile's Frame.
                                        Image _closecurrent = (Image)sc;
                                        var _currentlabel = (Label)((StackLayout)_closecurrent.Parent).Children[1];
                                        var _currentframe = (Frame)((StackLayout)_closecurrent.Parent).Parent;
                                        // The same 1-based search as in the tap handler, matching
                                        // the tile's label against imagePath.
                                        int _imageindex = 0;
                                        foreach (ProfileImage pfile in Constants.ChangedProfileImages)
                                        {
                                            _imageindex++;
                                            if (pfile.imagePath == _currentlabel.Text)
                                            {
                                                break;
                                            }
                                        }
                                        // The frame and the list entry are removed together, so
                                        // tiles and entries stay in the same order.
                                        ProfileStack.Children.Remove(_currentframe);
                                        _profileimages.RemoveAt(_imageindex - 1);
                                        // After a removal from a full list there is room again. If
                                        // no placeholder exists, one is appended and an add tile
                                        // is built.
                                        if (_profileimages.Count < Constants.maxProfileImagesCount)
                                        {
                                            // Looks for a placeholder already in the list. If one
                                            // exists, an add tile is already shown and only the
                                            // count is reset.
                                            var lastitems = Constants.ChangedProfileImages.FindAll(x => x.imagePath == "AddButton.png");
                                            if (lastitems.Count() > 0)
                                            {
                                                imagecount = Constants.ChangedProfileImages.Count;
                                            }
                                            else
                                            {
                                                // Set to the count after the Add below, then
                                                // getimages(false) builds the single add tile on
                                                // this (main) thread.
                                                imagecount = _profileimages.Count + 1;
                                                _profileimages.Add(new ProfileImage() { imagePath = "AddButton.png" });
                                                _isFirstCall = false;
                                                getimages(_isFirstCall);
                                            }
                                        }
                                        else
                                        {
                                            // Still at or above the limit, so no add tile is
                                            // needed and the count is only resynced.
                                            imagecount = Constants.ChangedProfileImages.Count;
                                        }

                                    }
                                }
                            };

                            _close.GestureRecognizers.Add(_close_tap);
                        }
                    }
                    else
                    {
                        // Builds one add tile for the placeholder a caller has just appended. Its
                        // handlers do the same work as those above.
                        var _stack = new StackLayout()
                        {
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            BackgroundColor = Color.Transparent,
                            Padding = new Thickness(15, 15, 15, 15)
                        };
                        // The label holds the next position number, not "AddButton.png". No
                        // imagePath matches it, so the handlers' searches end on the last list
                        // entry, which is the placeholder that was appended.
                        var _label = new Label() { Text = (_profileimages.Count + 1).ToString(), IsVisible = false };
                        // Same settings as the photo tiles, except the cache keeps this image for
                        // 5 days.
                        var _pic = new CachedImage()
                        {
                            Source = "AddButton.png",
                            BackgroundColor = Color.Transparent,
                            VerticalOptions = LayoutOptions.Fill,
                            HorizontalOptions = LayoutOptions.Fill,
                            HeightRequest = 100,
                            WidthRequest = 100,
                            DownsampleWidth = 100,
                            DownsampleHeight = 100,
                            CacheDuration = TimeSpan.FromDays(5),
                            RetryCount = 0,
                            RetryDelay = 250,
                            LoadingPlaceholder = "spinner.gif",
                            Aspect = Aspect.AspectFill,
                            DownsampleToViewSize = true,
                            Margin = new Thickness(0, 0, 0, 0)
                        };

                        var _close = new Image()
                        {
                            Source = "delete.png",
                            BackgroundColor = Color.Transparent,
                            Aspect = Aspect.AspectFit,
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.Start,
                            HeightRequest = 30,
                            WidthRequest = 30,
                            Margin = new Thickness(0, 0, 0, 0)
                        };
                        _stack.Children.Add(_pic);
                        _stack.Children.Add(_label);
                        _stack.Children.Add(_close);

                        if (_pic.Source.ToString() != "File: AddButton.png")
                        {
                            _close.IsVisible = true;
                            _close.IsEnabled = true;
                            _stack.Padding = new Thickness(15, 5, 5, 15);
                            _pic.Margin = new Thickness(0, 10, 0, 0);
                            _close.Margin = new Thickness(-25, 0, 0, 0);
                        }
                        else
                        {
                            // The source was set to the placeholder just above, so the add tile
                            // starts without a delete icon.
                            _close.IsVisible = false;
                            _close.IsEnabled = false;
                            _stack.Padding = new Thickness(15, 15, 15, 15);
                            _pic.Margin = new Thickness(0, 0, 0, 0);
                            _close.Margin = new Thickness(0, 0, 0, 0);
                        }
                        var _frame = new Frame()
                        {
                            Content = _stack,
                            BorderColor = Color.FromHex("#d8d8d8"),
                            CornerRadius = 10,
                            IsClippedToBounds = true,
                            BackgroundColor = Color.White,
                            HasShadow = false,
                            Padding = new Thickness(0, 0, 0, 0)
                        };
                        // Appended after every existing tile, matching the placeholder's place at
                        // the end of the list.
                        ProfileStack.Children.Add(_frame);

                        var _tap = new TapGestureRecognizer();
                        // Same flow as the photo tile's tap handler: permission check, pick,
                        // instant preview, then the list update on a background thread.
                        _tap.Tapped += async (s, e) =>
                        {
                            if (App.currentPlatform == "Android")
                            {
                                var _storagestatus = await Storagepermission();
                                if (!_storagestatus)
                                {
                                    return;
                                }
                            }
                            var _current = (StackLayout)s;
                            var _currentpic = (CachedImage)_current.Children[0];
                            var _label = (Label)_current.Children[1];
                            var _close = (Image)_current.Children[2];
                            if (!CrossMedia.Current.IsPickPhotoSupported)
                            {
                                await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                                return;
                            }
                            file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                            {
                                PhotoSize = PhotoSize.Large
                            });

                            if (file == null)
                                return;

                            //placeholder image is clicked for adding images
                            if (_currentpic.Source.ToString() == "File: AddButton.png")
                            {
                                if (_profileimages.Count == 1)
                                {
                                    _close.IsVisible = false;
                                    _close.IsEnabled = false;
                                    _current.Padding = new Thickness(15, 15, 15, 15);
                                    _currentpic.Margin = new Thickness(0, 0, 0, 0);
                                    _close.Margin = new Thickness(0, 0, 0, 0);
                                }
                                else
                                {
                                    _close.IsVisible = true;
                                    _close.IsEnabled = true;
                                    _current.Padding = new Thickness(15, 5, 5, 15);
                                    _currentpic.Margin = new Thickness(0, 10, 0, 0);
                                    _close.Margin = new Thickness(-25, 0, 0, 0);
                                }
                            }

                            _currentpic.Source = ImageSource.FromFile(file.Path);


                            // Same search and update as above. The number in this tile's label
                            // matches nothing, so the search ends on the last entry, the
                            // placeholder.
                            new Thread(async () =>
                            {
                                int image_index = 0;
                                foreach (ProfileImage pfile in Constants.ChangedProfileImages)
                                {
                                    image_index++;
                                    if (pfile.imagePath == _label.Text)
                                    {
                                        break;
                                    }
                                }

                                // True when the filled tile was the last entry and the list is
                                // below the limit. Then another placeholder is appended and a
                                // further add tile is built on the main thread.
                                if (image_index == _profileimages.Count && _profileimages.Count < Constants.maxProfileImagesCount)
                                {
                                    imagecount = _profileimages.Count + 1;
                                    _profileimages.Add(new ProfileImage() { imagePath = "AddButton.png" });
                                    _isFirstCall = false;
                                }
                                else
                                {
                                    _isFirstCall = true;
                                }
                                // The matched entry takes the file and path, and the label is then
                                // set to that path so later lookups match it.
                                Constants.ChangedProfileImages[image_index - 1].file = file;
                                Constants.ChangedProfileImages[image_index - 1].imagePath = file.Path;
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    _label.Text = Constants.ChangedProfileImages[image_index - 1].imagePath;
                                });


                                if (!_isFirstCall)
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        getimages(_isFirstCall);
                                    });
                                }
                            }).Start();

                        };
                        _stack.GestureRecognizers.Add(_tap);

                        var _close_tap = new TapGestureRecognizer();
                        // Same removal rules as above: the last photo is refused, and removing
                        // from a full list brings back an add tile.
                        _close_tap.Tapped += async (sc, ec) =>
                        {
                            // A Count of 2 is one photo plus the placeholder, so removal is
                            // refused.
                            if (Constants.ChangedProfileImages.Count == 2)
                            {
                                await DisplayAlert("Remove", Constants.Remove_lastpic, "Ok");
                            }
                            else
                            {
                                var _removealert = await DisplayAlert("Remove", Constants.Remove_pic, "Yes", "No");

                                if (_removealert)
                                {
                                    Image _closecurrent = (Image)sc;
                                    var _currentlabel = (Label)((StackLayout)_closecurrent.Parent).Children[1];
                                    var _currentframe = (Frame)((StackLayout)_closecurrent.Parent).Parent;
                                    int _imageindex = 0;
                                    foreach (ProfileImage pfile in Constants.ChangedProfileImages)
                                    {
                                        _imageindex++;
                                        if (pfile.imagePath == _currentlabel.Text)
                                        {
                                            break;
                                        }
                                    }
                                    ProfileStack.Children.Remove(_currentframe);
                                    // Removes the entry at the 1-based position found by the label
                                    // search, together with the frame removed above.
                                    _profileimages.RemoveAt(_imageindex - 1);
                                    // Appends a placeholder and builds an add tile only when none
                                    // is in the list.
                                    if (_profileimages.Count < Constants.maxProfileImagesCount)
                                    {
                                        var lastitems = Constants.ChangedProfileImages.FindAll(x => x.imagePath == "AddButton.png");
                                        if (lastitems.Count() > 0)
                                        {
                                            imagecount = Constants.ChangedProfileImages.Count;
                                        }
                                        else
                                        {
                                            imagecount = _profileimages.Count + 1;
                                            _profileimages.Add(new ProfileImage() { imagePath = "AddButton.png" });
                                            _isFirstCall = false;
                                            getimages(_isFirstCall);
                                        }
                                    }
                                    else
                                    {
                                        imagecount = Constants.ChangedProfileImages.Count;
                                    }

                                }
                            }
                        };

                        _close.GestureRecognizers.Add(_close_tap);

                    }
                }
            }
            catch (Exception e)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "AboutUser"));
            }
        }

        /// <summary>
        /// Returns true only when storage permission is already granted. Otherwise it awaits a
        /// permission request and still returns false, so the caller stops and a later call checks
        /// the status again.
        /// </summary>
        public async Task<bool> Storagepermission()
        {
            try
            {
                var permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                if (permissionStatus != PermissionStatus.Granted)
                {
                    // The result of the request is not used, so the status is only read again on
                    // the next call.
                    await Helperclass.CheckPermissions(Permission.Storage);
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e, "AboutUser"));
                // A failed check counts as not granted.
                return false;
            }
        }

        /// <summary>
        /// Shows how many characters are left. Example: with a MaxLength of 500 and 120 characters
        /// typed, the label reads "380  characters remaining".
        /// </summary>
        void Editor_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                characterlabel.Text = ((editor.MaxLength) - editor.Text.Length).ToString() + "  characters remaining";
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "AboutUser"));
            }
        }

        void EditorCompleted(object sender, EventArgs e)
        {
            // Stores the trimmed text only when the editor completes. nextstep_clicked reads this
            // stored value, not the editor, so typed text counts only after Completed fires.
            Constants.LoginUser.aboutMe = ((Editor)sender).Text.Trim();
        }

        /// <summary>
        /// Moves the carousel to the next page once at least one photo and an about-me text are
        /// present.
        /// </summary>
        private void nextstep_clicked(object sender, System.EventArgs e)
        {
            try
            {
                // The count includes the placeholder, so 1 or less means no real photo.
                if (_profileimages.Count <= 1)
                {
                    // The alert is not awaited; the method returns right after showing it.
                    DisplayAlert("Information", Constants.Picture_nullcheck, "OK");
                    return;
                }
                // This checks the value saved by EditorCompleted, not the editor's current text.
                if (string.IsNullOrEmpty(Constants.LoginUser.aboutMe))
                {
                    DisplayAlert("Information", Constants.aboutMe_nullcheck, "OK");
                    return;
                }
                var currentpageindex = App.mainCarouselPage.Children.IndexOf(App.mainCarouselPage.CurrentPage);
                // On the last carousel page, index + 1 is out of range. The exception is logged by
                // the catch and the page does not change.
                App.mainCarouselPage.CurrentPage = App.mainCarouselPage.Children[currentpageindex + 1];
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "AboutUser"));
            }
        }
        public void SetInitateDots()
        {
            // The third dot shows only when App.isInitatedSectionAdded is true.
            ind3.IsVisible = App.isInitatedSectionAdded;
        }
        /// <summary>
        /// Shows one dot per carousel page, up to nine, and marks the dot at the zero-based
        /// childposition as current. Example: with 4 pages and childposition 1, dots 1 to 4 show
        /// and dot 2 is current.
        /// </summary>
        public void SetAddDots(int childposition)
        {
            try
            {
                // All dots are hidden first, so dots for pages that no longer exist stay hidden.
                ind1.IsVisible = false;
                ind2.IsVisible = false;
                ind3.IsVisible = false;
                ind4.IsVisible = false;
                ind5.IsVisible = false;
                ind6.IsVisible = false;
                ind7.IsVisible = false;
                ind8.IsVisible = false;
                ind9.IsVisible = false;

                // Pages past the ninth match no case and get no dot.
                for (int i = 0; i <= App.mainCarouselPage.Children.Count - 1; i++)
                {
                    switch (i + 1)
                    {
                        case 1:
                            ind1.IsVisible = true;
                            SetDotImages(childposition, i, ind1);
                            break;
                        case 2:
                            ind2.IsVisible = true;
                            SetDotImages(childposition, i, ind2);
                            break;
                        case 3:
                            ind3.IsVisible = true;
                            SetDotImages(childposition, i, ind3);
                            break;
                        case 4:
                            ind4.IsVisible = true;
                            SetDotImages(childposition, i, ind4);
                            break;
                        case 5:
                            ind5.IsVisible = true;
                            SetDotImages(childposition, i, ind5);
                            break;
                        case 6:
                            ind6.IsVisible = true;
                            SetDotImages(childposition, i, ind6);
                            break;
                        case 7:
                            ind7.IsVisible = true;
                            SetDotImages(childposition, i, ind7);
                            break;
                        case 8:
                            ind8.IsVisible = true;
                            SetDotImages(childposition, i, ind8);
                            break;

                        case 9:
                            ind9.IsVisible = true;
                            SetDotImages(childposition, i, ind9);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "AboutUser"));
            }
        }
        /// <summary>
        /// Compares the zero-based page index with the current position. The current page gets a
        /// 10-by-3 "current" image and every other page a 5-by-5 "graydot".
        /// </summary>
        private void SetDotImages(int childPosition, int currentposition, Image imgdot)
        {
            try
            {
                if (childPosition == currentposition)
                {
                    imgdot.Source = "current";
                    imgdot.HeightRequest = 3;
                    imgdot.WidthRequest = 10;
                }
                else
                {
                    imgdot.Source = "graydot";
                    imgdot.HeightRequest = 5;
                    imgdot.WidthRequest = 5;
                }
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "AboutUser"));
            }
        }
        /// <summary>
        /// Sets up the image list before the first getimages(true) call, from the saved profile in
        /// edit mode or empty otherwise.
        /// </summary>
        public void SetInitiateEditMode()
        {
            try
            {
                // In edit mode, the list starts as a copy of the user's saved images and the saved
                // about-me text. Otherwise it starts empty. Either way, the add placeholder is
                // appended next while the list is below the limit.
                if (App.profilesetupmode == "edit")
                {
                    // A new list copying the saved images, so adding or removing here does not
                    // change the saved profile list itself.
                    _profileimages = new List<ProfileImage>(Constants.LoginUser.profileImages);
                    editor.Text = Constants.LoginUser.aboutMe;
                }
                else
                {
                    _profileimages = new List<ProfileImage>();
                }
                // Below the limit the list ends with one "AddButton.png" entry for the add tile.
                // Counts below include it, so one real photo gives a Count of 2.
                if (_profileimages.Count < Constants.maxProfileImagesCount)
                    _profileimages.Add(new ProfileImage() { imagePath = "AddButton.png" });
                // Both names now point to the same list object, so handlers that read
                // Constants.ChangedProfileImages see every change made through _profileimages.
                Constants.ChangedProfileImages = _profileimages;
            }
            catch (Exception ex)
            {
                CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "AboutUser"));
            }

        }
    }
}
