/*
 * Asks for a yes-or-no answer in a popup and reports it through two public flags a caller can
 * read: IsAccept holds the choice, and IsAnswer turns true once the popup closes. Back presses and
 * background taps are blocked, so only the two buttons close it.
 */
using Rg.Plugins.Popup.Pages;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Animations;

namespace PopupApp
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GALLANEXConfirmDelete : PopupPage
	{
		public bool IsAccept = false; 
		public bool IsAnswer = false;
		protected override void OnAppearing()
		{
			// Reset so a reused instance reads as unanswered until it closes again.
			IsAnswer = false;
			base.OnAppearing();
		}
		protected override void OnDisappearing()
		{
			IsAnswer = true;
			base.OnDisappearing();
		}
		public GALLANEXConfirmDelete()
        {
            
            try
            {
                InitializeComponent();
                CloseWhenBackgroundIsClicked = false;
                IsAnswer = false;
                

            }
            catch
            {
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the popup stays open.
            return true;
        }
        protected override bool OnBackgroundClicked()
        {
            return false;
        }
		private async void Acept_Clicked(object sender, EventArgs e)
		{
			try
			{
				// Both flags are set before popping, so they are final by the time the popup
				// disappears.
				IsAccept = true;
				IsAnswer = true;
				await PopupNavigation.Instance.PopAsync(true);
			}
			catch
			{
			}
		}
		private void khongCamOn(object sender, EventArgs e)
		{
			try
			{
				// Decline path: answered, but not accepted.
				IsAccept = false;
                IsAnswer = true;
                PopupNavigation.Instance.PopAsync(true);
            }
            catch
			{
			}
		}
	}
}
