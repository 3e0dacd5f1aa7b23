/*
 * Collects the user's height, date of birth and, for ages 18 to 24, a yes/no fraternity or
 * sorority answer, and writes each value into Constants.LoginUser as soon as it is picked. A date
 * choice computes the age and reshapes App.mainCarouselPage: for 18–24 it removes three pages and
 * keeps them in ps3–ps5, and for other ages it puts those pages (or new ones) back at the same
 * positions. In edit mode SetInitiateEditMode prefills the controls from LoginUser and applies the
 * same page changes. The Next button checks every required field before moving the carousel
 * forward one page.
 */
using CrashlyticsKit;
using Newtonsoft.Json;
using Plugin.PushNotification.Abstractions;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quadator
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProfileSetup2 : ContentPage, INotifyPropertyChanged
	{
		/// <summary>
		/// Holds "Yes", "No" or "" to match the highlighted button; validation checks
		/// LoginUser.fraternitySorority, not this field.
		/// </summary>
		public string _sorocity;
		/// <summary>
		/// ps3 to ps5 keep the three carousel pages removed for ages 18–24, so putting them back
		/// restores the same instances and their entered data; while null, new pages are built
		/// instead.
		/// </summary>
		ContentPage ps3;
		ContentPage ps4;
		ContentPage ps5;
		public DateTime? MyDate { get; set; }
		/// <summary>
		/// Gates the Next button: true from the start in edit mode, and in setup mode only after a
		/// date is picked that passes the under-18 check.
		/// </summary>
		public bool dateIsSelected;

		public ProfileSetup2 ()
		{
			InitializeComponent ();
			try
			{
				NavigationPage.SetHasNavigationBar(this, false);
				NavigationPage.SetBackButtonTitle(this, "");
				_sorocity = "";
				heightvalue.Text = "";
				agevalue.Text = "";
				heightpicker.ItemsSource = Helperclass.Getheightlist ();
				BindingContext = this;
				// The newest birth date allowed is one day before today's date 18 years ago, and
				// the oldest is one day before today's date 70 years ago.
				startDatePicker.MaximumDate = DateTime.Today.Date.AddYears(-18).AddDays(-1);
				startDatePicker.MinimumDate = DateTime.Today.Date.AddYears(-70).AddDays(-1);
				// Both branches clear the picker and the age text; they differ only in whether the
				// date already counts as selected.
				if (App.profilesetupmode != "edit")
				{
					startDatePicker.CleanDate();
					agevalue.Text = "";
					dateIsSelected = false;
				}
				else
				{
					startDatePicker.CleanDate();
					agevalue.Text = "";
					dateIsSelected = true;
				}
				// The handler is detached while SetInitiateEditMode assigns the saved date, so the
				// prefill does not run performdatechange; removing before adding also keeps the
				// handler from being attached twice.
				startDatePicker.DateSelected -= OnDateSelected;
				SetInitiateEditMode();
				startDatePicker.DateSelected += OnDateSelected;

				mydatepicker = startDatePicker;
				App.didSelectDob = dateIsSelected;
				sorostack.IsVisible = false;
			}
			catch (Exception ex)
			{
				Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup2"));
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

		public void SetInitiateEditMode()
		{
			try
			{
				// Runs only when editing after the profile load pass has finished; in every other
				// case it changes nothing.
				if (App.profilesetupmode == "edit" && App.isProfileLoadPassComplete)
				{
					// Rebuilds the height label in the list's name format, for example 5 feet 7
					// inches gives "5'7''"; if no name matches, FindIndex returns -1 and the
					// picker stays unselected.
					var selctedheight = Constants.LoginUser.heightFeet + "'" + Constants.LoginUser.heightInch + "''";
					var selctedindex = Helperclass.Getheightlist().FindIndex(x => x.Name == selctedheight);
					heightpicker.SelectedIndex = selctedindex;
					startDatePicker.Date = Constants.LoginUser.dob;
					startDatePicker.AssignValue();

					if (Constants.LoginUser.age >= 18 && Constants.LoginUser.age <= 24)
					{
						sorostack.IsVisible = true;
						switch (Constants.LoginUser.fraternitySorority.ToLower())
						{
							case "yes":

								getyes();
								break;

							case "no":

								getNo();
								break;
						}
						App.isAgeAbove25 = false;
						// The pages are taken out only while at least seven children exist, so
						// running this twice does not remove six pages.
						if (App.mainCarouselPage != null && App.mainCarouselPage.Children.Count >= 7)
						{
							if (App.isFemale && App.isInterestedinmale)
							{
								// All three references are read before any removal, and removal
								// runs from the highest index down; removing index 4 first would
								// shift the pages at 5 and 6 down one place.
								ps3 = App.mainCarouselPage.Children[4];
								ps4 = App.mainCarouselPage.Children[5];
								ps5 = App.mainCarouselPage.Children[6];
								App.mainCarouselPage.Children.RemoveAt(6);
								App.mainCarouselPage.Children.RemoveAt(5);
								App.mainCarouselPage.Children.RemoveAt(4);
							}
							else
							{
								ps3 = App.mainCarouselPage.Children[3];
								ps4 = App.mainCarouselPage.Children[4];
								ps5 = App.mainCarouselPage.Children[5];
								App.mainCarouselPage.Children.RemoveAt(5);
								App.mainCarouselPage.Children.RemoveAt(4);
								App.mainCarouselPage.Children.RemoveAt(3);
							}
						}
						App.SetAgeDots();
					}
					else
					{
						sorostack.IsVisible = false;
						App.isAgeAbove25 = true;
						// Fewer than seven children is taken to mean the three pages are missing,
						// so they go back at the indices they were removed from.
						if (App.mainCarouselPage != null && App.mainCarouselPage.Children.Count < 7)
						{
							if (App.isFemale && App.isInterestedinmale)
							{
								App.mainCarouselPage.Children.Insert(4, ps3 == null ? new ProfileSetup3() : ps3);
								App.mainCarouselPage.Children.Insert(5, ps4 == null ? new ProfileSetup4() : ps4);
								App.mainCarouselPage.Children.Insert(6, ps5 == null ? new ProfileSetup5() : ps5);
								((ProfileSetup3)App.mainCarouselPage.Children[4]).SetInitiateEditMode();
							}
							else
							{
								App.mainCarouselPage.Children.Insert(3, ps3 == null ? new ProfileSetup3() : ps3);
								App.mainCarouselPage.Children.Insert(4, ps4 == null ? new ProfileSetup4() : ps4);
								App.mainCarouselPage.Children.Insert(5, ps5 == null ? new ProfileSetup5() : ps5);
								((ProfileSetup3)App.mainCarouselPage.Children[3]).SetInitiateEditMode();
							}
						}
						App.SetAgeDots();

					}
				}
			}
			catch (Exception ex)
			{
				Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup2"));
			}
		}

		/// <summary>
		/// Checks run in order, and the first one that fails shows its alert and stops; the
		/// carousel moves only when all of them pass.
		/// </summary>
		private void nextstep_clicked(object sender, EventArgs e)
		{
			try
			{

				if (string.IsNullOrEmpty(Constants.LoginUser.interestedIn))
				{
					DisplayAlert("Information", Constants.interestedIn_nullcheck, "OK");
					return;
				}
				if (string.IsNullOrEmpty(Constants.LoginUser.gender))
				{
					DisplayAlert("Information", Constants.gender_nullcheck, "OK");
					return;
				}

				if (Constants.LoginUser.heightFeet == 0)
				{
					DisplayAlert("Information", Constants.height_nullcheck, "OK");
					return;
				}

				// Both a selected date and at least two characters in the dob control's text are
				// needed.
				if (!dateIsSelected || dob.Text.Length < 2)
				{
					DisplayAlert("Information", Constants.dob_nullcheck, "OK");
					return;
				}

				if (sorostack.IsVisible && string.IsNullOrEmpty(Constants.LoginUser.fraternitySorority))
				{
					DisplayAlert("Information", Constants.fraternitySorority_nullcheck, "OK");
					return;
				}

				// Moves to the page right after the one now shown; on the last page the index is
				// out of range, and the exception is logged by the catch.
				var indexOfCurrentPage = App.mainCarouselPage.Children.IndexOf(App.mainCarouselPage.CurrentPage);
				App.mainCarouselPage.CurrentPage = App.mainCarouselPage.Children[indexOfCurrentPage + 1];
			}
			catch (Exception ex)
			{
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup2"));
			}

		}

		private void OnPickerSelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				var picker = (Picker)sender;
				var selectedIndex = picker.SelectedIndex;
				if (selectedIndex != -1)
				{
					// The item's Value is split on the decimal point into feet and inches, for
					// example 5.11 gives 5 feet and 11 inches.
					var selectedItem = (Heights)picker.ItemsSource[selectedIndex];
					heightvalue.Text = selectedItem.Name;
					var vals = selectedItem.Value.ToString().Split('.');
					Constants.LoginUser.heightFeet = Int32.Parse(vals[0]);
					Constants.LoginUser.heightInch = Int32.Parse(vals[1]);
				}
			}
			catch (Exception ex)
			{
                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup2"));
			}
		}

		private void OnDateSelected(object sender, EventArgs e)
		{
			performdatechange((Customdatepicker)sender);
		}

		/// <summary>
		/// Computes the age from the chosen date, shows or hides the sorority question, adds or
		/// removes the three carousel pages, and then stores the date in LoginUser.
		/// </summary>
		public void performdatechange(Customdatepicker picker)
		{

			try
			{
				if (picker == null)
				{
					return;
				}
				if (picker.NullableDate != null)
				{

					var age = Helperclass.CalculateAge(picker.Date);
					MyDate = picker.Date;
					agevalue.Text = age.ToString();

					// An under-18 date still updates MyDate and the age text, but it returns
					// before didSelectDob, dateIsSelected or the stored dob change.
					if (age < 18)
					{
						DisplayAlert("Information", "You must be at least 18 years old to use this service", "OK");
						return;
					}

					App.didSelectDob = true;
					if (age >= 18 && age <= 24)
					{
						sorostack.IsVisible = true;
						App.isAgeAbove25 = false;
						if (App.mainCarouselPage != null && App.mainCarouselPage.Children.Count >= 7)
						{
							if (App.isFemale && App.isInterestedinmale)
							{
								ps3 = App.mainCarouselPage.Children[4];
								ps4 = App.mainCarouselPage.Children[5];
								ps5 = App.mainCarouselPage.Children[6];
								App.mainCarouselPage.Children.RemoveAt(6);
								App.mainCarouselPage.Children.RemoveAt(5);
								App.mainCarouselPage.Children.RemoveAt(4);
							}
							else
							{
								ps3 = App.mainCarouselPage.Children[3];
								ps4 = App.mainCarouselPage.Children[4];
								ps5 = App.mainCarouselPage.Children[5];
								App.mainCarouselPage.Children.RemoveAt(5);
								App.mainCarouselPage.Children.RemoveAt(4);
								App.mainCarouselPage.Children.RemoveAt(3);
							}
						}
						App.SetAgeDots();
					}
					else
					{
						sorostack.IsVisible = false;
						App.isAgeAbove25 = true;
						// Each reinserted page then has SetInitiateEditMode called on it so it can
						// prefill its own fields.
						if (App.mainCarouselPage != null && App.mainCarouselPage.Children.Count < 7)
						{
							if (App.isFemale && App.isInterestedinmale)
							{
								App.mainCarouselPage.Children.Insert(4, ps3 == null ? new ProfileSetup3() : ps3);
								App.mainCarouselPage.Children.Insert(5, ps4 == null ? new ProfileSetup4() : ps4);
								App.mainCarouselPage.Children.Insert(6, ps5 == null ? new ProfileSetup5() : ps5);
								((ProfileSetup3)App.mainCarouselPage.Children[4]).SetInitiateEditMode();
								((ProfileSetup4)App.mainCarouselPage.Children[5]).SetInitiateEditMode();
								((ProfileSetup5)App.mainCarouselPage.Children[6]).SetInitiateEditMode();
							}
							else
							{
								App.mainCarouselPage.Children.Insert(3, ps3 == null ? new ProfileSetup3() : ps3);
								App.mainCarouselPage.Children.Insert(4, ps4 == null ? new ProfileSetup4() : ps4);
								App.mainCarouselPage.Children.Insert(5, ps5 == null ? new ProfileSetup5() : ps5);
								((ProfileSetup3)App.mainCarouselPage.Children[3]).SetInitiateEditMode();
								((ProfileSetup4)App.mainCarouselPage.Children[4]).SetInitiateEditMode();
								((ProfileSetup5)App.mainCarouselPage.Children[5]).SetInitiateEditMode();
							}
							// In this branch the dots are refreshed only when pages were actually
							// put back.
							App.SetAgeDots();

						}
					}


					// In edit mode only the stored dob and age text change; dateIsSelected was
					// already set true by the constructor.
					if (App.profilesetupmode == "edit" && App.isProfileLoadPassComplete)
					{
						Constants.LoginUser.dob = picker.Date;
						agevalue.Text = Helperclass.CalculateAge(picker.Date).ToString();
					}

					if (App.profilesetupmode != "edit")
					{
						Constants.LoginUser.dob = picker.Date;
						agevalue.Text = Helperclass.CalculateAge(picker.Date).ToString();
						dateIsSelected = true;
					}
				}
				else {
					// A cleared date hides the question and drops any earlier answer, so a new
					// answer is needed once the question shows again.
					sorostack.IsVisible = false;
					agevalue.Text = "";
					nullsorocity();
				}
			}
			catch (Exception ex)
			{
				Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "profile2"));
			}
		}

		/// <summary>
		/// Subtracts the birth year from the current year, then takes one off if today's day of
		/// year comes before the birth day of year; for example, days 150 and 200 mean the birthday
		/// has not come yet.
		/// </summary>
		private static int CalculateAge(DateTime dateOfBirth)
		{
			int age = 0;
			try
			{
				age = DateTime.Now.Year - dateOfBirth.Year;
				if (DateTime.Now.DayOfYear < dateOfBirth.DayOfYear)
					age = age - 1;
			}
			catch (Exception ex)
			{
				Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup2"));
			}
			return age;
		}

		private void Yes_Button_clicked(object sender, EventArgs e)
		{
			getyes();
		}

		private void No_button_clicked(object sender, EventArgs e)
		{
			getNo();
		}


		/// <summary>
		/// Resets both buttons to their unselected look and sets the stored answer to null, so
		/// validation asks again whenever the question is visible.
		/// </summary>
		void nullsorocity()
		{
			_sorocity = "";
			yes.BackgroundColor = Color.Transparent;
			yes.TextColor = Color.FromHex("#979797");
			yes.BorderColor = Color.FromHex("#dbdbdb");
			No.BackgroundColor = Color.Transparent;
			No.BorderColor = Color.FromHex("#dbdbdb");
			No.TextColor = Color.FromHex("#979797");
			Constants.LoginUser.fraternitySorority = null;
		}

		/// <summary>
		/// Shows the third dot only when App.isInitatedSectionAdded is set.
		/// </summary>
		public void SetInitateDots()
		{
			ind3.IsVisible = App.isInitatedSectionAdded;
		}
		/// <summary>
		/// Hides all nine dots, then shows one for each carousel child, up to nine, and marks the
		/// one at childposition; for example, seven children and position 2 show ind1 to ind7 with
		/// ind3 as the current dot.
		/// </summary>
		public void SetAddDots(int childposition)
		{
			try
			{
				ind1.IsVisible = false;
				ind2.IsVisible = false;
				ind3.IsVisible = false;
				ind4.IsVisible = false;
				ind5.IsVisible = false;
				ind6.IsVisible = false;
				ind7.IsVisible = false;
				ind8.IsVisible = false;
				ind9.IsVisible = false;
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
				Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup2"));
			}
		}

		/// <summary>
		/// The current page gets the wide 10x3 "current" image, and every other page gets a 5x5
		/// "graydot".
		/// </summary>
		void SetDotImages(int childPosition, int currentposition, Image imgdot)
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
				Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "ProfileSetup2"));
			}
		}
		/// <summary>
		/// Highlights Yes, resets No to the unselected look, and stores "Yes" for validation and
		/// saving.
		/// </summary>
		void getyes()
		{
			_sorocity = "Yes";
			yes.BackgroundColor = Color.FromHex("#6f1e5b");
			yes.TextColor = Color.FromHex("#ffffff");
			yes.BorderColor = Color.Transparent;
			No.BackgroundColor = Color.Transparent;
			No.BorderColor = Color.FromHex("#dbdbdb");
			No.TextColor = Color.FromHex("#979797");
			Constants.LoginUser.fraternitySorority = "Yes";
		}

		/// <summary>
		/// Mirror of getyes: highlights No, resets Yes, and stores "No".
		/// </summary>
		void getNo()
		{
			_sorocity = "No";
			No.BackgroundColor = Color.FromHex("#6f1e5b");
			No.TextColor = Color.FromHex("#ffffff");
			No.BorderColor = Color.Transparent;
			yes.BackgroundColor = Color.Transparent;
			yes.BorderColor = Color.FromHex("#dbdbdb");
			yes.TextColor = Color.FromHex("#979797");
			Constants.LoginUser.fraternitySorority = "No";
		}

		/// <summary>
		/// Public reference to startDatePicker, set in the constructor.
		/// </summary>
		public Customdatepicker mydatepicker;
	}
}
