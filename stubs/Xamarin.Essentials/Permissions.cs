// Stand-in for Xamarin.Essentials.Permissions: the device has granted the app what it asks for (the microphone).
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
	public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

	public static class Permissions
	{
		public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() => new TPermission().CheckStatusAsync();
		public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() => new TPermission().RequestAsync();

		public abstract class BasePermission
		{
			/// <summary>
			/// Here every check is Granted and nothing is asked. Xamarin.Essentials queries the
			/// platform and can return Denied or Unknown.
			/// </summary>
			public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);
			public virtual Task<PermissionStatus> RequestAsync() => CheckStatusAsync();
		}

		public class Microphone : BasePermission { }
	}
}
