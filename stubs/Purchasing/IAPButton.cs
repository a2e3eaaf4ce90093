// Stand-in for UnityEngine.Purchasing.IAPButton and CodelessIAPStoreListener (Unity IAP's Codeless
// IAP): a click on the button buys its product from the store (see StandInStore), and the store's
// answer comes back through the button's onPurchaseComplete or onPurchaseFailed. The catalog is
// the products of the scene's buttons, set up at the first purchase.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    [RequireComponent(typeof(Button))]
    public class IAPButton : MonoBehaviour
    {
        [Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
        [Serializable] public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        public string productId;
        public bool consumePurchase = true;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        void Start() { GetComponent<Button>().onClick.AddListener(PurchaseProduct); }

        void OnEnable() { CodelessIAPStoreListener.Instance.AddButton(this); }

        void OnDisable() { CodelessIAPStoreListener.Instance.RemoveButton(this); }

        void PurchaseProduct() { CodelessIAPStoreListener.Instance.InitiatePurchase(productId); }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            onPurchaseComplete.Invoke(e.purchasedProduct);
            return consumePurchase ? PurchaseProcessingResult.Complete : PurchaseProcessingResult.Pending;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) { onPurchaseFailed.Invoke(product, reason); }
    }

    public class CodelessIAPStoreListener : IStoreListener
    {
        static CodelessIAPStoreListener instance;
        readonly List<IAPButton> activeButtons = new List<IAPButton>();
        IStoreController controller;

        static CodelessIAPStoreListener() { PlayerLoop.OnReset += () => instance = null; }

        public static CodelessIAPStoreListener Instance { get { return instance ?? (instance = new CodelessIAPStoreListener()); } }

        public void AddButton(IAPButton button) { activeButtons.Add(button); }

        public void RemoveButton(IAPButton button) { activeButtons.Remove(button); }

        public void InitiatePurchase(string productId)
        {
            if (controller == null)
            {
                // Here the catalog is built at the first purchase from the enabled buttons, with
                // every product as a consumable. Unity IAP's codeless listener takes its products,
                // each with its own type, from its product catalog asset.
                ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
                foreach (IAPButton b in activeButtons) builder.AddProduct(b.productId, ProductType.Consumable);
                UnityPurchasing.Initialize(this, builder);
            }
            if (controller != null) controller.InitiatePurchase(productId);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions) { this.controller = controller; }

        public void OnInitializeFailed(InitializationFailureReason error) { Debug.LogError("Purchasing failed to initialize: " + error); }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            PurchaseProcessingResult result = PurchaseProcessingResult.Complete;
            foreach (IAPButton b in activeButtons.ToArray())
                if (b.productId == e.purchasedProduct.definition.id) result = b.ProcessPurchase(e);
            return result;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            foreach (IAPButton b in activeButtons.ToArray())
                if (product != null && b.productId == product.definition.id) b.OnPurchaseFailed(product, reason);
        }
    }
}
