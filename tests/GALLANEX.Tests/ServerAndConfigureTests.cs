// The day/week counters that GALLANEXConfigure keeps in the device's preferences.
using System;
using GALLANEX.Models;
using Xamarin.Essentials;
using Xunit;

namespace GALLANEX.Tests
{
	[Collection("phone")]
	public class ServerAndConfigureTests
	{
		[Fact]
		public void DayCountersStartAgainOnANewDay()
		{
			// Both day counters are set. Then only the question counter's date key is moved to
			// yesterday, so the question count reads back as 0 while the help count keeps its 5.
			GALLANEXConfigure.TodayQuestionAskNumber = 8;
			GALLANEXConfigure.NumberAskHelpToday = 5;

			Preferences.Set("TodayQuestionAskNumberDate", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
			Assert.Equal(0, GALLANEXConfigure.TodayQuestionAskNumber);
			Assert.Equal(5, GALLANEXConfigure.NumberAskHelpToday);
		}

		[Fact]
		public void WeekQuotaIsRefilledAWeekAfterTheLastRefill()
		{
			// A refill six days ago still counts as this week, so the stored 2 stays.
			Preferences.Set("LastDateAddQuestion", DateTime.Now.AddDays(-6).Ticks);
			GALLANEXConfigure.QuestionRemain = 2;
			Assert.Equal(2, GALLANEXConfigure.QuestionRemain);

			// Seven days ago triggers the refill: the quota reads 100 and the refill date moves to
			// now.
			Preferences.Set("LastDateAddQuestion", DateTime.Now.AddDays(-7).Ticks);
			Assert.Equal(100, GALLANEXConfigure.QuestionRemain);
			Assert.True(GALLANEXConfigure.LastDateAddQuestion > DateTime.Now.AddMinutes(-1));
		}
	}
}
