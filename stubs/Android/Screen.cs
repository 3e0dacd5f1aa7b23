// Stand-in for the Xamarin.Forms Android renderers: what the phone shows (the current page and
// its dialogs), the page lifecycle the renderers drive (start, appearing, disappearing), and a
// finger that taps, types, picks, toggles, swipes and goes back.
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Services;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        /// <summary>Shows the app's main page and starts it.</summary>
        public void LoadApplication(Application application)
        {
            application.PageAppearing += (sender, page) => page.IsPlatformEnabled = true;
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Show(application.MainPage);
            };
            Show(application.MainPage);
            application.SendStart();
        }

        static void Show(Page page)
        {
            if (page == null)
                return;
            page.IsPlatformEnabled = true;
            Watch(page);
            page.SendAppearing();
        }

        /// <summary>Pages appear and disappear as navigation and carousels change them.</summary>
        static void Watch(Page page)
        {
            if (page is NavigationPage navigation)
            {
                navigation.Pushed += (sender, e) =>
                {
                    var stack = navigation.Navigation.NavigationStack;
                    if (stack.Count > 1)
                        stack[stack.Count - 2].SendDisappearing();
                    Watch(e.Page);
                    e.Page.SendAppearing();
                };
                EventHandler<NavigationEventArgs> popped = (sender, e) =>
                {
                    e.Page.SendDisappearing();
                    navigation.CurrentPage.SendAppearing();
                };
                navigation.Popped += popped;
                navigation.PoppedToRoot += popped;
                foreach (var child in navigation.Navigation.NavigationStack)
                    Watch(child);
            }
            if (page is CarouselPage carousel)
            {
                // The renderer draws every child, whatever the page's own code overrides.
                foreach (var child in carousel.Children)
                    child.IsPlatformEnabled = true;
                carousel.ChildAdded += (sender, e) => ((Page)e.Element).IsPlatformEnabled = true;
                var current = carousel.CurrentPage;
                carousel.CurrentPageChanged += (sender, e) =>
                {
                    current?.SendDisappearing();
                    current = carousel.CurrentPage;
                    current?.SendAppearing();
                };
            }
        }

        /// <summary>The page in front: the top popup, else the top of the navigation stack, else a carousel's current child.</summary>
        public static Page CurrentPage
        {
            get
            {
                var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
                if (popup != null)
                    return popup;
                Page page = Application.Current?.MainPage;
                while (true)
                {
                    if (page is NavigationPage navigation)
                        page = navigation.CurrentPage;
                    else if (page is CarouselPage carousel)
                        page = carousel.CurrentPage;
                    else
                        return page;
                }
            }
        }
    }

    public static class Views
    {
        /// <summary>The element and everything inside it, in order.</summary>
        public static IEnumerable<Element> All(Element root)
        {
            yield return root;
            var children = root is ListView list ? Rows(list) : ((IElementController)root).LogicalChildren;
            foreach (var child in children)
                foreach (var element in All(child))
                    yield return element;
        }

        /// <summary>A list's rows, made from its template as a renderer makes them.</summary>
        static IEnumerable<Element> Rows(ListView list)
        {
            var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (int index = 0; index < rows.Count; index++)
                yield return rows[index];
        }
    }

    /// <summary>What a finger does on the screen; every action runs on the main thread.</summary>
    public static class Finger
    {
        /// <summary>True where the view, or one around it, is not enabled.</summary>
        public static bool IsDisabled(Element element)
        {
            for (; element != null; element = element.Parent)
                if ((element as VisualElement)?.IsEnabled == false || (element as Cell)?.IsEnabled == false)
                    return true;
            return false;
        }

        /// <summary>A phone ignores a touch on a disabled view.</summary>
        static void Touch(Element element)
        {
            if (IsDisabled(element))
                throw new InvalidOperationException((element.StyleId ?? element.GetType().Name) + " is disabled");
        }

        /// <summary>Taps a button, or the nearest view with a tap gesture (the view itself or one around it).</summary>
        public static void Tap(Element element) => MainThread.Invoke(() =>
        {
            Touch(element);
            if (element is Button button)
            {
                ((IButtonController)button).SendClicked();
                return;
            }
            if (element is Cell cell && cell.Parent is ListView list)
            {
                list.NotifyRowTapped(((ITemplatedItemsView<Cell>)list).TemplatedItems.IndexOf(cell), cell);
                return;
            }
            for (var view = element as View; view != null; view = view.Parent as View)
            {
                var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null)
                {
                    tap.SendTapped(view);
                    return;
                }
            }
            throw new InvalidOperationException("nothing to tap at " + element);
        });

        /// <summary>Types the text into an entry or editor and, for an editor, leaves it (Completed).</summary>
        public static void Type(InputView input, string text) => MainThread.Invoke(() =>
        {
            Touch(input);
            input.Text = text;
            (input as Editor)?.SendCompleted();
        });

        public static void Pick(Picker picker, int index) => MainThread.Invoke(() => { Touch(picker); picker.SelectedIndex = index; });

        public static void Pick(DatePicker picker, DateTime date) => MainThread.Invoke(() => { Touch(picker); picker.Date = date; });

        public static void Toggle(Switch toggle) => MainThread.Invoke(() => { Touch(toggle); toggle.IsToggled = !toggle.IsToggled; });

        /// <summary>Swipes the carousel one page forward (1) or back (-1).</summary>
        public static void Swipe(CarouselPage carousel, int direction) => MainThread.Invoke(() =>
        {
            int index = carousel.Children.IndexOf(carousel.CurrentPage) + direction;
            if (index >= 0 && index < carousel.Children.Count)
                carousel.CurrentPage = carousel.Children[index];
        });

        /// <summary>The back button: the top popup or the app handles it, else the popup closes.</summary>
        public static void Back() => MainThread.Invoke(() =>
        {
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
            {
                if (!popup.SendBackButtonPressed())
                    PopupNavigation.Instance.PopAsync();
                return;
            }
            Application.Current?.MainPage?.SendBackButtonPressed();
        });
    }
}
