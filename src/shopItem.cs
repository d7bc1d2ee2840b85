/*
 * Runs one shop entry's purchase flow through three popup panels, each scaled in and out on its
 * "DiKuang" child with DOTween. Pressing the buy button compares the player's coins with Count and
 * opens either the confirm panel or the coin-shortage panel, attaching click and sound handlers to
 * that panel's confirm and closed buttons. Confirming spends Count coins for Price tips and, after
 * half a second, swaps to the success panel. The close callbacks remove the handlers added on
 * opening, so each add and remove must stay paired, or repeated opening stacks duplicate handlers.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class shopItem : MonoBehaviour
{

    /// <summary>
    /// Number of tips added when a purchase is confirmed.
    /// </summary>
    public int Price;

    /// <summary>
    /// Coin cost: it is compared with the balance in BuyGoods and subtracted in purchase.
    /// </summary>
    public int Count;

    public Button buygoodsBtn;

    public GameObject PurchaseDialog;

    public GameObject PurchaseSuccess;

    /// <summary>
    /// Panel shown instead of the confirm panel when coins are short.
    /// </summary>
    public GameObject CoinStorage;
    void Start()
    {
        // Only the buy button is wired here. The popup buttons are wired only while their panel is
        // open.
        buygoodsBtn.onClick.AddListener(BuyGoods);
    }

    /// <summary>
    /// Plays the click sound on pointer down for the popup buttons. BuyGoods plays it itself,
    /// because no down handler is attached to the buy button.
    /// </summary>
    void OnButtonCloick(GameObject go)
    {
        SoundController.Sound.ButtonClick();

    }

    public void BuyGoods()
    {
        SoundController.Sound.ButtonClick();
        // A balance exactly equal to Count is enough, e.g. 50 coins buys an item with Count 50 and
        // leaves 0.
        if (ProfileManager.userProfile.Coins >= Count)
        {
            PurchaseDialog.SetActive(true);
            PurchaseDialog.transform.Find("DiKuang").DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
            // These listeners are attached on each opening, and the close callbacks detach them
            // again.
            PurchaseDialog.transform.Find("DiKuang").Find("confirm").GetComponent<Button>().onClick.AddListener(purchase);
            EventTriggerListener.Get(PurchaseDialog.transform.Find("DiKuang").Find("confirm").gameObject).onDown += OnButtonCloick;

            PurchaseDialog.transform.Find("DiKuang").Find("closed").GetComponent<Button>().onClick.AddListener(ClosePurchaseDialogFailed);
            EventTriggerListener.Get(PurchaseDialog.transform.Find("DiKuang").Find("closed").gameObject).onDown += OnButtonCloick;
        }
        else
        {
            Debug.Log("金币不够");
            CoinStorage.SetActive(true);
            CoinStorage.transform.Find("DiKuang").DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
            CoinStorage.transform.Find("DiKuang").Find("confirm").GetComponent<Button>().onClick.AddListener(CloseCoinShortage);
            EventTriggerListener.Get(CoinStorage.transform.Find("DiKuang").Find("confirm").gameObject).onDown += OnButtonCloick;

            CoinStorage.transform.Find("DiKuang").Find("closed").GetComponent<Button>().onClick.AddListener(CloseCoinShortage);
            EventTriggerListener.Get(CoinStorage.transform.Find("DiKuang").Find("closed").gameObject).onDown += OnButtonCloick;
        }
    }

    /// <summary>
    /// Both balances change at once. The half-second delay only postpones the switch from the
    /// confirm panel to the success panel.
    /// </summary>
    public void purchase()
    {
        ProfileManager.userProfile.Tips += Price;
        ProfileManager.userProfile.Coins -= Count;
        DOVirtual.DelayedCall(0.5f, () =>
        {
            ClosePurchaseDialogSuccess();
        });
    }

    public void ClosePurchaseDialogSuccess()
    {
        // The listeners are removed inside OnComplete, after the 0.3 second shrink, so the confirm
        // panel's buttons stay wired while it animates.
        PurchaseDialog.transform.Find("DiKuang").DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            PurchaseDialog.SetActive((false));
            PurchaseSuccess.SetActive(true);

            PurchaseDialog.transform.Find("DiKuang").Find("confirm").GetComponent<Button>().onClick.RemoveListener(purchase);
            EventTriggerListener.Get(PurchaseDialog.transform.Find("DiKuang").Find("confirm").gameObject).onDown -= OnButtonCloick;

            PurchaseDialog.transform.Find("DiKuang").Find("closed").GetComponent<Button>().onClick.RemoveListener(ClosePurchaseDialogFailed);
            EventTriggerListener.Get(PurchaseDialog.transform.Find("DiKuang").Find("closed").gameObject).onDown -= OnButtonCloick;

            // Both of the success panel's buttons lead to ClosePurchseSuccessful.
            PurchaseSuccess.transform.Find("DiKuang").DOScale(Vector3.one, 0.3f);
            PurchaseSuccess.transform.Find("DiKuang").Find("confirm").GetComponent<Button>().onClick.AddListener(ClosePurchseSuccessful);
            EventTriggerListener.Get(PurchaseSuccess.transform.Find("DiKuang").Find("confirm").gameObject).onDown += OnButtonCloick;

            PurchaseSuccess.transform.Find("DiKuang").Find("closed").GetComponent<Button>().onClick.AddListener(ClosePurchseSuccessful);
            EventTriggerListener.Get(PurchaseSuccess.transform.Find("DiKuang").Find("closed").gameObject).onDown += OnButtonCloick;
        });
    }
    /// <summary>
    /// Closes the confirm panel without buying. It also hides the success panel and detaches the
    /// same confirm-panel handlers as the success path.
    /// </summary>
    public void ClosePurchaseDialogFailed()
    {
        PurchaseDialog.transform.Find("DiKuang").DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            PurchaseDialog.SetActive((false));
            PurchaseSuccess.SetActive(false);

            PurchaseDialog.transform.Find("DiKuang").Find("confirm").GetComponent<Button>().onClick.RemoveListener(purchase);
            EventTriggerListener.Get(PurchaseDialog.transform.Find("DiKuang").Find("confirm").gameObject).onDown -= OnButtonCloick;

            PurchaseDialog.transform.Find("DiKuang").Find("closed").GetComponent<Button>().onClick.RemoveListener(ClosePurchaseDialogFailed);
            EventTriggerListener.Get(PurchaseDialog.transform.Find("DiKuang").Find("closed").gameObject).onDown -= OnButtonCloick;
        });
    }
    /// <summary>
    /// Hides the confirm panel and detaches the success panel's handlers, the ones that
    /// ClosePurchaseDialogSuccess attached.
    /// </summary>
    public void ClosePurchase()
    {
        PurchaseDialog.transform.Find("DiKuang").DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            PurchaseDialog.SetActive((false));
            PurchaseSuccess.transform.Find("DiKuang").Find("confirm").GetComponent<Button>().onClick.RemoveListener(ClosePurchseSuccessful);
            EventTriggerListener.Get(PurchaseSuccess.transform.Find("DiKuang").Find("confirm").gameObject).onDown -= OnButtonCloick;

            PurchaseSuccess.transform.Find("DiKuang").Find("closed").GetComponent<Button>().onClick.RemoveListener(ClosePurchseSuccessful);
            EventTriggerListener.Get(PurchaseSuccess.transform.Find("DiKuang").Find("closed").gameObject).onDown -= OnButtonCloick;
        });

    }
    /// <summary>
    /// Only shrinks and hides the success panel. Its button handlers are not removed here.
    /// </summary>
    public void ClosePurchseSuccessful()
    {
        PurchaseSuccess.transform.Find("DiKuang").DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            PurchaseSuccess.SetActive(false);
        });

    }
    /// <summary>
    /// Both shortage buttons call this, and both of their handlers are removed once the panel has
    /// shrunk.
    /// </summary>
    public void CloseCoinShortage()
    {
        CoinStorage.transform.Find("DiKuang").DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            CoinStorage.SetActive((false));
            CoinStorage.transform.Find("DiKuang").Find("confirm").GetComponent<Button>().onClick.RemoveListener(CloseCoinShortage);
            EventTriggerListener.Get(CoinStorage.transform.Find("DiKuang").Find("confirm").gameObject).onDown -= OnButtonCloick;

            CoinStorage.transform.Find("DiKuang").Find("closed").GetComponent<Button>().onClick.RemoveListener(CloseCoinShortage);
            EventTriggerListener.Get(CoinStorage.transform.Find("DiKuang").Find("closed").gameObject).onDown -= OnButtonCloick;
        });
    }


}
