// Upgrade and promotion code: every buy button asks the store, which answers unpaid; promotion codes are refused.
using System.Collections.Generic;
using System.Threading.Tasks;
using GALLANEX.Models;
using Plugin.InAppBilling;
using Xunit;

namespace GALLANEX.Tests
{
    /// <summary>A store for the tests: records what is bought and answers paid only when told.</summary>
    class TestStore : IInAppBilling
    {
        /// <summary>
        /// Drives the upgrade screens with the phone fixture's scripted taps and checks the outcome
        /// in GALLANEXConfigure. TestStore can replace CrossInAppBilling.Current: it connects at
        /// once, reports no product info, records every product id it is asked for and returns a
        /// purchase only when Paid is set. The first test keeps the store already installed, which
        /// answers unpaid, and shows that a promotion code is refused. The second test swaps in a
        /// paying TestStore, then restores the old store, the private ProductPurchased field and
        /// QuestionRemain in its finally block.
        /// </summary>
        public bool Paid;
        public readonly List<string> Asked = new List<string>();
        public Task<bool> ConnectAsync(bool enablePendingPurchases = true) => Task.FromResult(true);
        public Task DisconnectAsync() => Task.CompletedTask;
        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds) =>
            Task.FromResult<IEnumerable<InAppBillingProduct>>(new InAppBillingProduct[0]);
        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string obfuscatedAccountId = null, string obfuscatedProfileId = null, string subOfferToken = null)
        {
            Asked.Add(productId);
            // Returning null when unpaid stands for a purchase that did not go through; when paid,
            // the purchase object carries only ProductId.
            return Task.FromResult(Paid ? new InAppBillingPurchase { ProductId = productId } : null);
        }
    }

    [Collection("phone")]
    public class UpgradeTests
    {
        readonly PhoneFixture phone;
        public UpgradeTests(PhoneFixture phone) { this.phone = phone; }

        [Fact]
        public void BuyButtonsReachTheStoreWhichAnswersUnpaidAndPromotionCodesAreRefused()
        {
            // butUpgrade is clicked before each buy button, and the messages name the product ids
            // behind the week and month buttons.
            var seen = phone.Do("click butPractise", "click butUpgrade", "click BuyProTuan", "click butUpgrade", "click BuyProThang");
            Assert.Contains("Purchase not completed: pro_by_week_new", seen);
            Assert.Contains("Purchase not completed: pro_by_month_new2", seen);
            Assert.False(GALLANEXConfigure.IsPro);
            seen = phone.Do("click butUpgrade", "click showPromotionCode", "type txtPromotionCode FREE2024", "click ApplyPromotionCode");
            Assert.Contains("[alert] Invalid promotion code", seen);
            Assert.False(GALLANEXConfigure.IsPro);
            phone.Do("click Close");
            phone.Home();
        }

        [Fact]
        public void OnlyAPurchaseThatGoesThroughMakesTheLearnerPro()
        {
            var unpaid = CrossInAppBilling.Current;
            var store = new TestStore { Paid = true };
            CrossInAppBilling.Current = store;
            try
            {
                phone.Do("click butConfigure", "click ButUpgrade", "click BuyProThang");
                // A single recorded request, for the month product, shows that the button asked
                // the store exactly once.
                Assert.Equal(new[] { "pro_by_month_new2" }, store.Asked);
                Assert.True(GALLANEXConfigure.IsPro);
                // A paid month purchase sets the remaining questions to 1500.
                Assert.Equal(1500, GALLANEXConfigure.QuestionRemain);
            }
            finally
            {
                CrossInAppBilling.Current = unpaid;
                // The private static ProductPurchased is cleared by reflection; the final check
                // shows that IsPro reads false once it and the store are restored.
                typeof(GALLANEXConfigure).GetField("ProductPurchased", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
                GALLANEXConfigure.QuestionRemain = 100;
            }
            Assert.False(GALLANEXConfigure.IsPro);
            phone.Home();
        }
    }
}
