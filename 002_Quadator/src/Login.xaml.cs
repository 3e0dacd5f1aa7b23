 /*
  * Runs the login screen. Two bars under the email and password fields change colour to show which
  * field is active. The login button checks the input, then PerformLoginV2 calls the server on a
  * new thread and handles the reply on the main thread. On success it stores the user, token and
  * device token and opens Dashboard; known error strings open Verification or ProfileStartup, or
  * show an alert. Each navigation sets a slide-from-right transition on the parent
  * TransitionNavigationPage, pushes the next page and then removes the page below it, so Login
  * does not stay in the back stack.
  */
 using System;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Connectivity;
using Xamarin.Essentials;
using Xamarin.Forms;
using Newtonsoft.Json;
using static Rg.Plugins.Popup.Services.PopupNavigation;
using System.Linq;

namespace Quadator
{
	public partial class Login : ContentPage
	{
		/// <summary>
		/// Hides the navigation bar and back title, hides the activity indicator and starts with
		/// the email bar highlighted. Focus handlers on both entries keep the highlight on the
		/// field being edited. Any failure here is only reported to Crashlytics.
		/// </summary>
		public Login()
		{
			InitializeComponent();

			try
			{
				//Navigate to the page without the back button in my scenario 
				NavigationPage.SetHasNavigationBar(this, false);
				NavigationPage.SetBackButtonTitle(this, "");
				RActiveIndicator.IsVisible = false;
				bvemail.BackgroundColor = Color.FromHex("#6f1e5b");
				bvPassword.BackgroundColor = Color.FromHex("#ffffff");
				// Focusing either entry swaps the bar colours the same way the click handlers
				// below do.
				email.Focused += (sender, e) =>
				   {
					   GetEmailBar();
				   };
				Password.Focused += (sender, e) =>
				   {
					   GetPaswordBar();
				   };
			}
			catch (Exception exp)
			{
				CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(exp, "Login"));
			}
		}


		/// <summary>
		/// The active field's bar gets #6f1e5b and the other bar turns white; GetEmailBar and the
		/// two click handlers use the same pair of colours.
		/// </summary>
		void GetPaswordBar()
		{
			bvemail.BackgroundColor = Color.FromHex("#ffffff");
			bvPassword.BackgroundColor = Color.FromHex("#6f1e5b");
		}
	   
		  void GetEmailBar()
		{
			bvemail.BackgroundColor = Color.FromHex("#6f1e5b");
			bvPassword.BackgroundColor = Color.FromHex("#ffffff");
		}

		void email_clicked(object sender, EventArgs e)
		{
			bvemail.BackgroundColor = Color.FromHex("#6f1e5b");
			bvPassword.BackgroundColor = Color.FromHex("#ffffff");
		}

		void password_clicked(object sender, EventArgs e)
		{
			bvemail.BackgroundColor = Color.FromHex("#ffffff");
			bvPassword.BackgroundColor = Color.FromHex("#6f1e5b");
		}

		/// <summary>
		/// The checks run in order, and each failure shows one alert and stops: empty email, empty
		/// password, Helperclass.IsValidemail on the trimmed text, then the regex below. Only input
		/// that passes all four reaches PerformLoginV2.
		/// </summary>
		void loginuser_click(object sender, EventArgs e)
        {
            try
			{
				if (String.IsNullOrWhiteSpace(email.Text))
				{
					DisplayAlert("Information", Constants.email_nullcheck, "ok");
					return;
				}
          
				if (String.IsNullOrWhiteSpace(Password.Text))
				{
					DisplayAlert("Information", Constants.password_nullcheck, "ok");
					return;
				}

				if (!Helperclass.IsValidemail(email.Text.Trim()))
				{
					DisplayAlert("Information", Constants.email_validcheck, "ok");
					return;
				}

				// The pattern is anchored at both ends and runs on the lower-cased, trimmed text,
				// so surrounding spaces or capital letters don't make it fail.
				var emailMatch = Regex.Match(email.Text.ToLower().Trim(), @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$");

				if (emailMatch.Success)
				{
					PerformLoginV2();
				}
				else
				{
					DisplayAlert("Information", Constants.email_validcheck, "ok");

				}
			}
			catch (Exception ee)
			{
				CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ee, "Login"));
			}


		}

        /// <summary>
        /// With no connection it shows an alert and sends nothing. Otherwise it shows the indicator
        /// and a new thread awaits Helperclass.CallServer. All handling of the reply is posted to
        /// the main thread because it changes controls and navigation.
        /// </summary>
        void PerformLoginV2()
        {
            try
			{

				if (CrossConnectivity.Current.IsConnected)
				{
					RActiveIndicator.IsVisible = true;

					new Thread(async () =>
					{
						Users response = await Helperclass.CallServer(() => App.restmanager.Login(email.Text.Trim(), Password.Text));

						Device.BeginInvokeOnMainThread(() =>
						{
							// A null error with any message other than this exact success text
							// only hides the indicator, so the user stays on Login with no alert.
							if (response.error == null)
							{
								if (response.message == "Request completed successfully.")
								{
									Constants.LoginUser = response.data;
									Helperclass.SaveInSharedPref(Constants.UseridKey, Constants.LoginUser.id.ToString());
									if (Constants.UseTokens)
									{
										// The token is saved only if it has more than 15
										// characters; a missing or shorter token is recorded in
										// Crashlytics and login goes on without it.
										if (!string.IsNullOrEmpty(Constants.LoginUser.token) && !string.IsNullOrWhiteSpace(Constants.LoginUser.token) && Constants.LoginUser.token.Length > 15)
										{
											Helperclass.SaveInSharedPref(Constants.TokenKey, Constants.LoginUser.token);
										}
										else
										{
											CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("Null token", "Login-performancelogin2:completesuccess"));
										}
									}
									// Because lastDeviceToken is cleared here, the comparison
									// below differs whenever DeviceToken is non-empty, so the
									// token is saved and registered again for this user.
									Constants.lastDeviceToken = "";
									Constants.DeviceTokenReccurence = 0;
									if (string.IsNullOrEmpty(Constants.DeviceToken) || string.IsNullOrWhiteSpace(Constants.DeviceToken)) //Device Token is null
									{
										Helperclass.LogData("Login:PerformLoginV2 - Fetching Device token from storage", "Info");
										// An empty in-memory device token falls back to the copy
										// stored under MyDeviceIdKey.
										Constants.DeviceToken = Helperclass.GetFromSharedPref(Constants.MyDeviceIdKey);
									}
									if (Constants.lastDeviceToken != Constants.DeviceToken) //also fetch it locally in case of exsisiting user on launch change or login
									{
										Helperclass.LogData("Login:performancelogin2- " + Constants.DeviceToken, "Info");
										if (Constants.LoginUser != null && Constants.LoginUser.id > 0) //make sure we have userid before calling, this method will not be executed in ideal cases but still checking
										{
											Helperclass.SaveInSharedPref(Constants.MyDeviceIdKey, Constants.DeviceToken);
											Helperclass.Registerdevicetoken("Shared"); //old login, also the check is present in version api for devicetoken required, if user prev registered this will not do anything
										}
										else
										{
											Helperclass.LogData("Login:performancelogin2- token recived userid is null", "Info");
										}
									}
									else
									{
										Helperclass.LogData("Login:performancelogin2- same device token", "Info");
									}

									(Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
									App.MainNavigationPage.PushAsync(new Dashboard(true));
									// After the push, the entry at Count - 2 is the page below
									// Dashboard. With a stack of [Login, Dashboard] that is index
									// 0, the Login page.
									App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[App.MainNavigationPage.Navigation.NavigationStack.Count - 2]);
									RActiveIndicator.IsVisible = false;
								}
								else
								{
									RActiveIndicator.IsVisible = false;
								}
							}
							else
							{
								// A pending user carries only the userId from the reply's data,
								// and it becomes LoginUser before the app moves on.
								User pendingUser = new User();
								if (response.error == "VERIFICATION_PENDING")
								{
									pendingUser.id = response.data.userId; //also called again in verification step, needed when user tries to login when closed at verification step
									Constants.LoginUser = pendingUser;
									if (Constants.UseTokens)
									{
										if (!string.IsNullOrEmpty(Constants.LoginUser.token) && !string.IsNullOrWhiteSpace(Constants.LoginUser.token) && Constants.LoginUser.token.Length > 15)
										{
											Helperclass.SaveInSharedPref(Constants.TokenKey, Constants.LoginUser.token);
										}
										else
										{
											CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("Null token", "Login-performancelogin2:verificationpending"));
										}
									}
									RActiveIndicator.IsVisible = false;
									(Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
									App.MainNavigationPage.PushAsync(new Verification("login"));
									App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[App.MainNavigationPage.Navigation.NavigationStack.Count - 2]);
								}
								else if (response.error == "SIGNUP_THREE_STEP_PENDING")
								{
									// SIGNUP_THREE_STEP_PENDING takes the same steps as
									// VERIFICATION_PENDING but opens ProfileStartup instead of
									// Verification.
									pendingUser.id = response.data.userId;
									Constants.LoginUser = pendingUser;
									if (Constants.UseTokens)
									{
										if (!string.IsNullOrEmpty(Constants.LoginUser.token) && !string.IsNullOrWhiteSpace(Constants.LoginUser.token) && Constants.LoginUser.token.Length > 15)
										{
											Helperclass.SaveInSharedPref(Constants.TokenKey, Constants.LoginUser.token);
										}
										else
										{
											CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("Null token", "Login-performancelogin2:signup3pending"));
										}
									}
									RActiveIndicator.IsVisible = false;
									(Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
									App.MainNavigationPage.PushAsync(new ProfileStartup());
									App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[App.MainNavigationPage.Navigation.NavigationStack.Count - 2]);
								}
								else if (response.error == "Invalid UserId")
								{
									DisplayAlert("Information", Constants.Login_user_validcheck, "Ok");
									RActiveIndicator.IsVisible = false;
								}
								else if (response.error == "Authentication Failed.")
								{
									DisplayAlert("Information", Constants.Login_password_validcheck, "Ok");
									RActiveIndicator.IsVisible = false;
								}
								else if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
								{
									// TOKEN_PASSED_ID_NOT_FOUND shows the deleted-profile message
									// and then calls Helperclass.Profiledelete.
									RActiveIndicator.IsVisible = false;
									DisplayAlert("Information", Constants.Isprofiledelete, "Ok");

									Helperclass.Profiledelete();
								}
								else
								{
									// Any other error text shows the connectivity message and
									// sends the raw error string to Crashlytics.
									DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
									CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, "Login"));
									RActiveIndicator.IsVisible = false;
								}
							}
						});

					}).Start();
				}
				else
				{
					DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
					CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData("connection issue", "Login"));
					RActiveIndicator.IsVisible = false;
				}


			}
			catch (Exception e)
			{
				// A failure while checking connectivity or starting the thread shows the same
				// connectivity alert and hides the indicator.
				DisplayAlert("Information", Constants.internet_connectivity_check, "Ok");
				CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(e.Message, "Login"));
				RActiveIndicator.IsVisible = false;
			}

        }
		/// <summary>
		/// Opens Signup with the same push-then-remove steps, so Login leaves the stack.
		/// </summary>
		void signup_click(object sender, EventArgs e)
		{
			try
			{
				(Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
				App.MainNavigationPage.PushAsync(new Signup());
				App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[App.MainNavigationPage.Navigation.NavigationStack.Count - 2]);
			}
			catch (Exception exp)
			{

				CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(exp, "Login"));
			}
		}

	
		/// <summary>
		/// Forgotpassword is given "login", as Verification is above.
		/// </summary>
		void Forgotpassword_click(object sender, EventArgs e)
		{
			try
			{
				(Parent as TransitionNavigationPage).TransitionType = TransitionType.SlideFromRight;
				App.MainNavigationPage.PushAsync(new Forgotpassword("login"));
				App.MainNavigationPage.Navigation.RemovePage(App.MainNavigationPage.Navigation.NavigationStack[App.MainNavigationPage.Navigation.NavigationStack.Count - 2]);
			}
			catch (Exception exp)
			{
				CrashlyticsKit.Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(exp, "Login"));
			}
		}


	}

}
