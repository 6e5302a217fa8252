using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The premium shop and the special offers of the game scene, as the scene and its prefabs hold
    /// them: the store manager with the game's products (four coin packs and the credit multiplier)
    /// and the shop's buttons and popups; after a race, the free gift, the Facebook reward and the
    /// activator that shows one of them.
    /// </summary>
    public static class ShopScene
    {
        /// <summary>The shop item the store sells beside the coin packs; restoring purchases brings it back.</summary>
        public const string CreditMultiplierItem = "CreditMultiplier";

        /// <summary>
        /// Call at the end of the game scene's PremiumShop(): adds the ProductStoreManager object
        /// (root) and fills the screen: pack buttons, restore button, balance text and the success,
        /// error and cancel popups.
        /// </summary>
        public static void FillPremiumShop(MenuScreen premiumShop)
        {
            var storeObject = Go("ProductStoreManager");
            var database = storeObject.AddComponent<ProductDatabase>();
            Set(database, "coinsAmounts", new[] { 500, 1200, 3000, 8000 });
            var packs = new[] { ProductDatabase.CoinsPackagesEnum.Coins_Pack_1, ProductDatabase.CoinsPackagesEnum.Coins_Pack_2, ProductDatabase.CoinsPackagesEnum.Coins_Pack_3, ProductDatabase.CoinsPackagesEnum.Coins_Pack_4 };
            var products = storeObject.AddComponent<ProductManager>();
            products.m_consumable = packs.Select(p => new ProductModel.Item { name = p.ToString() }).ToArray();
            products.m_nonConsumable = new[] { new ProductModel.Item { name = CreditMultiplierItem } };
            var store = storeObject.AddComponent<ProductStoreManager>();
            store.m_storeCoins = packs.Select(p => new StoreItem { name = p.ToString(), storeId = p.ToString().ToLowerInvariant(), amount = database.getCoinsAmount(p) }).ToArray();
            store.m_storeItems = new[] { new StoreItem { name = CreditMultiplierItem, storeId = "credit_multiplier", amount = 1 } };

            Transform screen = premiumShop.transform;
            Ui<CreditMultiplier>(CreditMultiplierItem, screen).itemID = CreditMultiplierItem;
            var shop = premiumShop.gameObject.AddComponent<PremiumShop>();
            Set(shop, "productDatabase", database);
            Set(shop, "storeManager", store);
            Set(shop, "coinsText", Text("Coins", screen));
            var packTexts = new[] { "LittlePack", "MediumPack", "BigPack", "MegaPack" };
            var fields = new[] { "littlePackText", "mediumPackText", "bigPackText", "megaPackText" };
            for (int i = 0; i < packs.Length; i++)
            {
                string pack = packs[i].ToString();
                Button button = Button(packTexts[i] + "Button", screen, () => store.PurchaseProduct(pack));
                Set(shop, fields[i], Text(packTexts[i], button.transform));
            }
            Button("RestoreButton", screen, () => store.RestorePurchases());
            Set(shop, "successfulPopup", Popup("SuccessPopup", screen, "购买成功"));
            Set(shop, "errorPopup", Popup("ErrorPopup", screen, "恢复购买失败"));
            Set(shop, "cancelPopup", Popup("CancelPopup", screen, "购买已取消"));
        }

        static GameObject Popup(string name, Transform parent, string message)
        {
            var popup = Ui(name, parent);
            Text(name.Replace("Popup", ""), popup.transform, message);
            Button("OkButton", popup.transform, () => popup.SetActive(false));
            popup.SetActive(false);
            return popup;
        }

        /// <summary>
        /// Call at the end of the game scene's RestartMenu(): adds under it the special offers (the
        /// free gift button with its timer, the Facebook button), their activator, and the reward
        /// info and particles they look up.
        /// </summary>
        public static void AddToRestartMenu(RestartMenu restartMenu)
        {
            Ui<RewardInfo>("RewardInfo", restartMenu.transform);
            Ui<MyParticles>("RewardParticles", restartMenu.transform);
            var offers = Ui("SpecialButtons", restartMenu.transform);
            var activator = offers.AddComponent<SpecialButtonActivator>();

            FreeGiftButton freeGift = null;
            Button giftButton = Button("FreeGiftButton", offers.transform, () => freeGift.OnButtonClick());
            var timer = Ui("Timer", giftButton.transform);
            Text("Time", timer.transform);
            var reward = Ui("Reward", giftButton.transform);
            Text("Gift", reward.transform, "免费礼物");
            Set(giftButton.gameObject.AddComponent<TimeFromReboot>(), "uniqeName", "FreeGift");
            freeGift = giftButton.gameObject.AddComponent<FreeGiftButton>();
            Set(freeGift, "coinReward", 100);
            Set(freeGift, "timerTemplate", timer);
            Set(freeGift, "rewardTemplate", reward);

            FacebookButton facebook = null;
            Button facebookButton = Button("FacebookButton", offers.transform, () => facebook.ButtonClick());
            Text("Like", facebookButton.transform, "关注我们领奖励");
            facebook = facebookButton.gameObject.AddComponent<FacebookButton>();
            Set(facebook, "minSessionBetweenShow", 10);
            Set(facebook, "rewardCoins", 100);

            Set(activator, "facebookButton", facebook);
            Set(activator, "freeGiftButton", freeGift);
            // The game has no script of its own for a gift for watching an ad, so that slot holds
            // the free gift again: the choice stays Facebook, then the free gift.
            Set(activator, "giftForWachingAdButton", freeGift);
        }
    }
}
