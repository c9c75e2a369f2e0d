// Issue 8, part 2: push messages shown as local notifications.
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
			Assert.Contains("[notification] 오늘의 단어: 사과 means apple", phone.Do("push 오늘의 단어|사과 means apple"));
			phone.Home();
		}
	}
}
