// Push messages shown as local notifications.
using System;
using System.IO;
using Firebase.Messaging;
using Xunit;

namespace GALLANEX.Tests
{
	[Collection("phone")]
	public class PushTests
	{
		readonly PhoneFixture phone;
		public PushTests(PhoneFixture phone) { this.phone = phone; }

		[Fact]
		public void PushIsShownAsANotification()
		{
			// The push command gives a title and a body separated by "|", and the notification
			// shows them as "title: body".
			Assert.Contains("[notification] 오늘의 단어: 사과 means apple", phone.Do("push 오늘의 단어|사과 means apple"));
			var errors = new StringWriter();
			var stderr = Console.Error;
			// Standard error is captured, so any unhandled exception the device prints can be
			// checked.
			Console.SetError(errors);
			// A message built with no notification part must produce no notification and no
			// unhandled error.
			try { Assert.DoesNotContain("[notification]", MainActivityHandlerTests.Send(() => FirebaseMessagingService.Deliver(new RemoteMessage(null)))); }
			finally { Console.SetError(stderr); }
			Assert.DoesNotContain("[unhandled]", errors.ToString()); // a data-only message
			phone.Home();
		}
	}
}
