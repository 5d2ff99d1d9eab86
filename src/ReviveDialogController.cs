/*
 * Drives a timed dialog offering to revive health for an item price. ShowWithDelegatesAndDelay
 * stores the revive and continue callbacks, fills in the cost, and sets the countdown and grace
 * deadlines before showing. Each LateUpdate redraws the timer until the grace deadline passes,
 * then takes the continue path. A successful purchase calls the revive callback and dismisses; the
 * continue button and a timeout call the continue callback and dismiss.
 */
using System;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using ItemType = ItemDefinition.ItemType;

public class ReviveDialogController : DialogController
{
	public TextMeshProUGUI titleText;
	public TextMeshProUGUI timerText;
	public TextMeshProUGUI costText;

	public Image timerImage;
	public Image costImage;

	public Button reviveButton;
	public Button continueButton;

	double endTime;
	double graceEndTime;
	VoidDelegate reviveDelegate;
	VoidDelegate continueDelegate;

	ItemPriceDefinition _reviveItemPriceDefinition;

	/// <summary>
	/// Looked up by name in the metadata's price list and cached in the backing field.
	/// </summary>
	ItemPriceDefinition ReviveItemPriceDefinition {
		get {
			return CollectionUtility.CachedValueForKey(MetaData.Instance.itemPriceDefinitions, ref _reviveItemPriceDefinition, ReviveConstants.itemPriceName);
		}
	}

	#region MonoBehaviour

	protected override void Awake()
	{
		base.Awake();
		reviveButton.onClick.AddListener(OnReviveButtonPressed);
		continueButton.onClick.AddListener(CancelRevive);
		titleText.text = "REVIVE HEALTH?";
	}

	/// <summary>
	/// Clears both callbacks, so a later showing cannot call ones from an earlier use.
	/// </summary>
	public override void Reset()
	{
		reviveDelegate = null;
		continueDelegate = null;
	}

	public void ShowWithDelegatesAndDelay(VoidDelegate reviveDelegate = null, VoidDelegate continueDelegate = null,
		float delay = 0)
	{
		this.reviveDelegate = reviveDelegate;
		this.continueDelegate = continueDelegate;

		// Without a price, or one that is not a single cost, the dialog never shows; the continue
		// callback runs at once.
		if (ReviveItemPriceDefinition == null || !ReviveItemPriceDefinition.SingleCost) {
			CancelRevive();
			return;
		}

		costText.text = ReviveItemPriceDefinition.AnyCostCount.ToString();
		Utility.SetUpItemIconWithItemDefinition(costImage, ReviveItemPriceDefinition.AnyCostItemDefinition);

		// Auto-dismiss waits for both the countdown and the grace period after it, so the timer
		// can show 0 for the whole grace time.
		// On the device's own clock, which TimeLeft and GraceTimeLeft read.
		endTime = Utility.ClientSecondsSince1970() + ReviveConstants.allowReviveDuration;
		graceEndTime = endTime + ReviveConstants.graceReviveDuration;

		ShowAfterDelay(delay);
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();

		// Once dismissal has begun, no update may run CancelRevive again and call the continue
		// callback twice.
		if (Dismissing) {
			return;
		}

		if (ShouldAutoDismiss) {
			CancelRevive();
			return;
		}

		timerImage.fillAmount = FractionTimeLeft;
		// Rounded up, so 2.3 seconds left shows as 3; the label reaches 0 only when the countdown
		// is over.
		timerText.text = $"{Mathf.Ceil((float)TimeLeft)}";
	}

	double TimeLeft {
		get {
			return Math.Max(0, endTime - Utility.ClientSecondsSince1970());
		}
	}

	/// <summary>
	/// Fill goes from 1 at the start to 0 at the deadline, for example 2.5 seconds left of 5 gives
	/// 0.5.
	/// </summary>
	float FractionTimeLeft {
		get {
			return (float)(TimeLeft / ReviveConstants.allowReviveDuration);
		}
	}

	double GraceTimeLeft {
		get {
			return Math.Max(0, graceEndTime - Utility.ClientSecondsSince1970());
		}
	}

	/// <summary>
	/// With fakeTimer set, the dialog stays open after the timer runs out.
	/// </summary>
	bool ShouldAutoDismiss {
		get {
			return !ReviveConstants.fakeTimer && GraceTimeLeft <= 0;
		}
	}

	#endregion

	#region User

	void OnReviveButtonPressed()
	{
		User.Instance.MakePurchase(ReviveItemPriceDefinition, "Revive", true, OnReviveButtonPressed, null,
			OnRevivePurchaseSuccess, true);
	}

	void OnRevivePurchaseSuccess()
	{
		MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.reviveDialogReviveButton, 1f);

		if (reviveDelegate != null) {
			reviveDelegate();
		}

		Dismiss();
	}

	#endregion

	#region Callbacks

	void CancelRevive()
	{
		MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.reviveDialogContinueButton, 1f);

		if (continueDelegate != null) {
			continueDelegate();
		}

		Dismiss();
	}

	#endregion
}
