using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Player.Scenes
{
    public static partial class MenuScene
    {
        /// <summary>
        /// The shop with its tabs and the store's pack buttons, the energy panel, the confirm
        /// panels and the dialog of the permanent canvas, the leaderboard sample beside
        /// SocialManager and the reminders.
        /// </summary>
        static partial void ShopAndEnergy(Globals globals)
        {
            Transform menuCanvas = globals.ui_managerMenu.transform.parent;
            Transform perm = globals.ui_perm.transform;

            Shop shop = Player.Build.Add<Shop>("Shop", menuCanvas);
            globals.ui_managerMenu.ui_shop = shop;
            shop._backgroundButton = Player.Build.Image("ShopBackground", shop.transform);
            shop.ShopPanel = Player.Build.Object("ShopPanel", shop._backgroundButton.transform);
            Transform panel = shop.ShopPanel.transform;
            shop._FlowersButton = Player.Build.Button("FlowersTab", panel, shop.OpenFlowersPanel);
            shop._CharactersButton = Player.Build.Button("CharactersTab", panel, shop.OpenCharactersPanel);
            shop._AdButton = Player.Build.Button("AdsTab", panel, shop.OpenAdsPanel);

            shop._flowersPanel = Player.Build.Object("FlowersPanel", panel);
            string[] packs = { "small", "medium", "big", "verybig" };
            string[] names = { "BuySmall", "BuyMedium", "BuyBig", "BuyVeryBig" };
            for (int i = 0; i < packs.Length; i++)
            {
                IAPButton pack = Player.Build.Button(names[i], shop._flowersPanel.transform).gameObject.AddComponent<IAPButton>();
                pack.productId = "pippipilots.softcurrency." + packs[i];
                pack.onPurchaseComplete.AddListener(shop.PurchaseComplete);
            }

            shop._charactersPanel = Player.Build.Object("CharactersPanel", panel);
            shop._totalCollectedCharacters = Player.Build.Text("Collected", shop._charactersPanel.transform);
            shop._buyButton = Player.Build.Button("BuyCharacter", shop._charactersPanel.transform, shop.PurchaseNewCharacter);

            shop._adsPanel = Player.Build.Object("AdsPanel", panel);
            Player.Build.Button("WatchAd", shop._adsPanel.transform, shop.WatchAd);
            Wire.Fill(shop);

            UI_Confirm confirm = Player.Build.Add<UI_Confirm>("Confirm", perm);
            globals.ui_perm.ui_confirm = confirm;
            confirm.BG = Player.Build.Image("ConfirmBackground", confirm.transform);
            confirm.MainPanel = Player.Build.Object("ConfirmPanel", confirm.BG.transform);
            Transform main = confirm.MainPanel.transform;
            confirm._Icon = Player.Build.Image("ConfirmIcon", main);
            confirm.TopicText = Player.Build.Text("ConfirmTopic", main);
            confirm.MessageText = Player.Build.Text("ConfirmMessage", main);
            confirm.ConfirmBtn = Player.Build.Button("ConfirmBtn", main);
            confirm.ConfirmText = Player.Build.Text("ConfirmText", confirm.ConfirmBtn.transform);
            confirm.CancelBtn = Player.Build.Button("CancelBtn", main);
            confirm.CancelText = Player.Build.Text("CancelText", confirm.CancelBtn.transform);
            Wire.Fill(confirm);

            ModalPanel(perm);

            UI_Energy energy = Player.Build.Add<UI_Energy>("Energy", perm);
            globals.ui_perm.ui_Energy = energy;
            energy._canvasGroup = energy.gameObject.AddComponent<CanvasGroup>();
            energy._energyIcon = Player.Build.Image("EnergyIcon", energy.transform).rectTransform;
            energy._currentEnergy = Player.Build.Text("EnergyCount", energy.transform);
            energy._timeTill = Player.Build.Text("EnergyTimer", energy.transform);
            energy._addMore = Player.Build.Button("AddMore", energy.transform, energy.AddMorePressed);
            energy.confirmMessage = "Refill all your energy for ";
            energy.confirmMessageHeader = "Out of energy?";
            energy.confirmMessage_MoreCurrency = "Not enough flowers! Get more in the shop?";
            energy.confirmMessageHeader_MoreCurrency = "Need more flowers";
            Wire.Fill(energy);

            UI_Dialog dialog = globals.ui_perm.GetComponentInChildren<UI_Dialog>();
            dialog.group = dialog.GetComponent<CanvasGroup>();
            dialog.mainPanel = Player.Build.Object("DialogPanel", dialog.transform);
            dialog.Icon = Player.Build.Image("DialogIcon", dialog.mainPanel.transform);
            dialog.TextField = Player.Build.Text("DialogText", dialog.mainPanel.transform);
            dialog.textReveal = dialog.TextField.gameObject.AddComponent<TextReveal>();

            Object.FindObjectOfType<SocialManager>().gameObject.AddComponent<LeaderboardManager>();
            Player.Build.Add<Notification_Control>("Notifications");
        }

        /// <summary>The scene-wide confirm panel that ModalConfirmPanel.Instance finds.</summary>
        public static ModalConfirmPanel ModalPanel(Transform parent)
        {
            ModalConfirmPanel modal = Player.Build.Add<ModalConfirmPanel>("ModalConfirm", parent);
            modal.PanelBG = Player.Build.Object("ModalPanel", modal.transform);
            modal.questionObj = Player.Build.Text("ModalQuestion", modal.PanelBG.transform);
            modal.confirmButton = Player.Build.Button("ModalYes", modal.PanelBG.transform);
            modal.confirmButtonTitle = Player.Build.Text("ModalYesText", modal.confirmButton.transform);
            modal.declineButton = Player.Build.Button("ModalNo", modal.PanelBG.transform);
            modal.declineButtonTitle = Player.Build.Text("ModalNoText", modal.declineButton.transform);
            return Wire.Fill(modal);
        }
    }
}
