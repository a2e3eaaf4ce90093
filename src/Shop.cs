/*
 * Runs the in-game shop screen. It opens and closes with a fading backdrop button, switches
 * between the flowers, characters and ads tabs, and shows collection status in dialogs. Store
 * purchases arrive through PurchaseComplete, which checks each receipt with Unity IAP's
 * cross-platform validator in ProcessPurchase, then credits a fixed soft currency amount per
 * product id or reports an invalid transaction to analytics. Characters are bought with soft
 * currency through PurchaseNewCharacter, which opens a go-to-shop prompt when the player cannot
 * pay.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.Analytics.Experimental;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class Shop : MonoBehaviour
{
	public bool _disableShop = false;
	public GameObject ShopPanel = null;
	public GameObject ShopButton = null;
	public Image _backgroundButton = null;

	public TextMeshProUGUI _totalCollectedCharacters = null;
	public Button _buyButton = null;
	private bool Reward_Ad = false;
    private bool Reward_option1 = false;
    private bool Reward_option2 = false;
    private bool Reward_option3 = false;
    private bool Reward_option4 = false;
	bool _purchaseDone = true;

	public enum ShopState
	{
		flowers,
		characters,
		ads
	}

	public Button _FlowersButton;
	public Button _CharactersButton;
	public Button _AdButton;
	public GameObject _flowersPanel;
	public GameObject _charactersPanel;
	public GameObject _adsPanel;
	public ParticleSystem _uiParticles;

	/// <summary>
	/// Texts shown in the shared dialog when the shop opens.
	/// </summary>
	public string ConfirmMessage = "Do you want to purchase: ";
	public string _OpenShopMessage = "Ooeeh! new things!";
	public string _OpenShopTutorial = "Click BUY! to unlock a new character!";
	public string _CollectedAll = "You've collected all the characters! \n Come back soon for new ones!";

	void Awake()
	{
		// The shop starts hidden; OpenShop shows it along with its backdrop button.
		ShopPanel.SetActive(false);
		_backgroundButton.gameObject.SetActive(false);

	}
	public void OpenShop()
	{
		SetShopState (ShopState.characters);
		Globals.GameGlobals.ui_perm.ui_animation.OpenUIPanel(ShopPanel, 2000);
		_backgroundButton.gameObject.SetActive(true);
		_backgroundButton.DOKill (true);
		_backgroundButton.DOFade (0.5f, 0.25f);

		// All characters count as collected when the unlocked count equals the number of character
		// buttons, and the buy button is then disabled.
		if(Globals.GameGlobals.ui_managerMenu.ui_characterSelectManager._unlockedCharacters.Count == Globals.GameGlobals.ui_managerMenu.ui_characterSelectManager.LevelCharacter_buttons.Length)
		{
			Singleton<UI_Dialog>.Instance.OpenDialog(null, _CollectedAll);
            _buyButton.interactable = false;
        }
		else
		{
			// Below tutorial step 5, the tutorial text replaces the greeting, and the flowers tab
			// is hidden further down.
			if(SaveLoad.GetTutorialSteps() < 5)
			{
				Singleton<UI_Dialog>.Instance.OpenDialog(null, _OpenShopTutorial);
			}
			else
			{
				Singleton<UI_Dialog>.Instance.OpenDialog(null, _OpenShopMessage);	
			}
			
            _buyButton.interactable = true;
		}

		// For example, 3 of 12 unlocked reads "Collected 3 / 12".
		_totalCollectedCharacters.text = "Collected " + Globals.GameGlobals.ui_managerMenu.ui_characterSelectManager._unlockedCharacters.Count + " / " + Globals.GameGlobals.ui_managerMenu.ui_characterSelectManager.LevelCharacter_buttons.Length;

		if(SaveLoad.GetTutorialSteps() < 5)
		{
			_FlowersButton.gameObject.SetActive(false);
            // The ad tab button is hidden at every tutorial step.
            _AdButton.gameObject.SetActive(false);
		}
		else
		{
			_FlowersButton.gameObject.SetActive(true);
            _AdButton.gameObject.SetActive(false);
		}
	}

	public void CloseShop()
	{
		Globals.GameGlobals.ui_perm.ui_animation.CloseUIPanel(ShopPanel, 2000);
		_backgroundButton.DOKill (true);
		// The backdrop is deactivated only after the fade to zero finishes; DOKill(true) first
		// completes any fade still running on it.
		_backgroundButton.DOFade (0.0f, 0.25f).OnComplete(() => {_backgroundButton.gameObject.SetActive(false);});
		Singleton<UI_Dialog>.Instance.CloseDialog();
	}

	public void OpenFlowersPanel()
	{
		SetShopState (ShopState.flowers);
	}

	public void OpenCharactersPanel()
	{
		SetShopState (ShopState.characters);
	}

	public void OpenAdsPanel()
	{
		SetShopState (ShopState.ads);
	}

	/// <summary>
	/// The chosen tab's button is made non-interactable and its panel shown; the other two buttons
	/// become interactable and their panels are hidden.
	/// </summary>
	public void SetShopState(ShopState _state)
	{
		switch (_state) {
		case ShopState.flowers:

			_FlowersButton.interactable = false;
			_flowersPanel.gameObject.SetActive(true);

			_CharactersButton.interactable = true;
			_AdButton.interactable = true;
			_charactersPanel.gameObject.SetActive (false);
			_adsPanel.gameObject.SetActive (false);
			break;
		case ShopState.characters:

			_FlowersButton.interactable = true;
			_flowersPanel.gameObject.SetActive(false);

			_CharactersButton.interactable = false;
			_AdButton.interactable = true;
			_charactersPanel.gameObject.SetActive (true);
			_adsPanel.gameObject.SetActive (false);
			break;
		case ShopState.ads:

			_FlowersButton.interactable = true;
			_CharactersButton.interactable = true;
			_AdButton.interactable = false;
			_flowersPanel.gameObject.SetActive(false);
			_charactersPanel.gameObject.SetActive (false);
			_adsPanel.gameObject.SetActive (true);
			break;
		default:
			break;
		}
	}

	public void WatchAd()
	{
		Singleton<SocialManager>.Instance.ShowRewardedAd(false);
		// Reward_Ad is set right after the ad is requested, without waiting for its result.
		Reward_Ad = true;
	}



	/// <summary>
	/// Returns false only when validation throws IAPSecurityException; any receipt that validates
	/// returns true.
	/// </summary>
	public bool ProcessPurchase(Product product, decimal _costs)
	{
		bool validPurchase = true;

		// Builds the validator from the app's Google Play and Apple key data and its application
		// identifier.
		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

		try {
			var result = validator.Validate(product.receipt);
			foreach (IPurchaseReceipt productReceipt in result) {

				GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
				if(null != google)
				{
					GooglePurchaseData purchaseData = new GooglePurchaseData(product.receipt);
				}

				AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
				if (null != apple) {
				}
			}
		} catch (IAPSecurityException) {
			Debug.Log("Invalid receipt, not unlocking content");
			validPurchase = false;
		}

		if (validPurchase) {
			return true;
		}
		else
		{
			return false;
		}
	}
		public void PurchaseComplete(Product product)
		{


			if( product != null)
			{
				// 100 particles are emitted for any non-null product, before its receipt is
				// checked.
				_uiParticles.Emit(100);

				// add money
				switch (product.definition.id) {
				// Each currency id grants its fixed amount only after ProcessPurchase accepts the
				// receipt, so this first id adds 250; an id not listed gets nothing beyond the
				// particles.
				case "pippipilots.softcurrency.small":
						if(ProcessPurchase(product, (decimal)(0.99)))
						{
							// The amount is saved and also added to the currency display.
							SaveLoad.SaveAddedSoftCurrency(250);
							Globals.GameGlobals.ui_perm.ui_currency.AddSoftCurrency(250);
						}
						else
						{
							// analytics : Currency purchase
							AnalyticsEvent.IAPTransaction("currency : not valid", 0.99f, "250", null, null, null, null);
						}
						break;
				case "pippipilots.softcurrency.medium":
						if(ProcessPurchase(product, (decimal)(2.99)))
						{
							SaveLoad.SaveAddedSoftCurrency(780);
							Globals.GameGlobals.ui_perm.ui_currency.AddSoftCurrency(780);
						}
						else
						{
							// analytics : Currency purchase
							AnalyticsEvent.IAPTransaction("currency : not valid", 2.99f, "780", null, null, null, null);
						}
						break;
				case "pippipilots.softcurrency.big":
						if(ProcessPurchase(product, (decimal)(7.99)))
						{
							SaveLoad.SaveAddedSoftCurrency(2100);
							Globals.GameGlobals.ui_perm.ui_currency.AddSoftCurrency(2100);
						}
						else
						{
							// analytics : Currency purchase
							AnalyticsEvent.IAPTransaction("currency : not valid", 7.99f, "2100", null, null, null, null);
						}
						break;
				case "pippipilots.softcurrency.verybig":
						if(ProcessPurchase(product, (decimal)(39.99)))
						{
							SaveLoad.SaveAddedSoftCurrency(11000);
							Globals.GameGlobals.ui_perm.ui_currency.AddSoftCurrency(11000);
						}
						else
						{
							// analytics : Currency purchase
							AnalyticsEvent.IAPTransaction("currency : not valid", 39.99f, "11000", null, null, null, null);
						}
						break;

					case "pippipilots.subscription.basic":
						if(ProcessPurchase(product, (decimal)(1.99)))
						{
						}
						else
						{
							// analytics : Subscription purchase
							AnalyticsEvent.IAPTransaction("subscription : Not valid", 1.99f, "weeklyAds", null, null, null, null);
						}
						break;
					}
			}
		}



	/// <summary>
	/// At tutorial step 3, a character is unlocked with argument 1 without checking the balance.
	/// Otherwise the unlock with -1 happens only when CharacterCost can be paid, and the go-to-shop
	/// prompt opens when it cannot.
	/// </summary>
	public void PurchaseNewCharacter()
    {
		if (SaveLoad.GetTutorialSteps () == 3) {
			Globals.GameGlobals.ui_managerMenu.ui_characterSelectManager.UnlockNewCharacter (1);
		}else if(Globals.GameGlobals.ui_perm.ui_currency.CanPaySoftcurrency(Globals.GameGlobals.gameplayData.CharacterCost))
        {
			Globals.GameGlobals.ui_managerMenu.ui_characterSelectManager.UnlockNewCharacter (-1);
		}
        else
        {
            Globals.GameGlobals.ui_managerMenu.ui_characterInfo.OpenGoToShop();
        }
    }
}
