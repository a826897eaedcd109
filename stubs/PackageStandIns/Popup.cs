// Stand-in for Rg.Plugins.Popup (not served here): a popup page and the stack of open popups.
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }
    }
}

namespace Rg.Plugins.Popup.Services
{
    using Rg.Plugins.Popup.Pages;

    public static class PopupNavigation
    {
        static List<PopupPage> popupStack = new List<PopupPage>();

        /// <summary>The popups open now, the last one on top.</summary>
        public static IReadOnlyList<PopupPage> PopupStack => popupStack;

        /// <summary>
        /// Only adds the page to the list and ignores animate, so nothing appears on screen; the
        /// library displays the popup over the current page.
        /// </summary>
        public static Task PushAsync(PopupPage page, bool animate = true)
        {
            popupStack.Add(page);
            return Task.CompletedTask;
        }

        public static Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            popupStack.Remove(page);
            return Task.CompletedTask;
        }
    }
}
