// Stand-in for Rg.Plugins.Popup.Popup (Android build): start-up and the hardware Back button.
using System;
using Rg.Plugins.Popup.Services;

namespace Rg.Plugins.Popup
{
	public static class Popup
	{
		// Nothing to attach: the device's console shows popups from PopupNavigation's stack.
		public static void Init(global::Android.Content.Context context) { }

		/// <summary>Back goes to the top popup (removed unless its OnBackButtonPressed returns true); with no popup, to backPressedHandler.</summary>
		public static bool SendBackPressed(Action backPressedHandler = null)
		{
			var stack = PopupNavigation.Instance.PopupStack;
			if (stack.Count == 0)
			{
				backPressedHandler?.Invoke();
				return false;
			}
			var top = stack[stack.Count - 1];
			if (!top.SendBackButtonPressed()) PopupNavigation.Instance.RemovePageAsync(top);
			return true;
		}
	}
}
