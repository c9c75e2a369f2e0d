// Stand-in for Rg.Plugins.Popup's PopupNavigation: the stack of popups shown over the current page, last pushed on top.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.OS;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
	public interface IPopupNavigation
	{
		/// <summary>The popups shown, bottom first; the last one is on top.</summary>
		IReadOnlyList<PopupPage> PopupStack { get; }
		Task PushAsync(PopupPage page, bool animate = true);
		Task PopAsync(bool animate = true);
		Task RemovePageAsync(PopupPage page, bool animate = true);
	}
}

namespace Rg.Plugins.Popup.Services
{
	public static class PopupNavigation
	{
		public static IPopupNavigation Instance { get; } = new PopupStackNavigation();

		sealed class PopupStackNavigation : IPopupNavigation
		{
			readonly List<PopupPage> stack = new List<PopupPage>();

			public IReadOnlyList<PopupPage> PopupStack => stack.AsReadOnly();

			// Shown as an overlay: the popup appears, the page under it gets no lifecycle call.
			public Task PushAsync(PopupPage page, bool animate = true) => OnMainThread(() =>
			{
				stack.Add(page);
				if (page.Parent == null) page.Parent = Application.Current;
				page.IsPlatformEnabled = true;
				((IPageController)page).SendAppearing();
			});

			public Task PopAsync(bool animate = true) =>
				stack.Count == 0 ? Task.CompletedTask : RemovePageAsync(stack[stack.Count - 1], animate);

			public Task RemovePageAsync(PopupPage page, bool animate = true) => OnMainThread(() =>
			{
				if (!stack.Remove(page)) return;
				((IPageController)page).SendDisappearing();
				if (page.Parent == Application.Current) page.Parent = null;
			});

			// On the UI thread the change is made at once; from another thread it is posted to the UI thread.
			static Task OnMainThread(Action change)
			{
				if (MainLooper.IsMainThread)
				{
					change();
					return Task.CompletedTask;
				}
				var done = new TaskCompletionSource();
				MainLooper.Post(() =>
				{
					try { change(); done.SetResult(); }
					catch (Exception e) { done.SetException(e); }
				});
				return done.Task;
			}
		}
	}
}
