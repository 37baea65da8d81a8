/*
 * Connects the game to the Tapjoy offerwall. OnEnable subscribes this component's handlers to the
 * static TJPlacement and Tapjoy events and creates an "Offerwall" placement if none is assigned,
 * and OnDisable removes the same handlers. ShowOfferwall requests content, and the request-success
 * handler then shows it. QueryPoint asks for the currency balance. A positive balance is granted
 * to Manager_Billing as an offerwall cash reward and then spent in full, while spendPending holds
 * off further grants until the spend answer arrives.
 */
using UnityEngine;
using TapjoyUnity;

public class Manager_TapJoyPlacement : MonoBehaviour
{
	public TJPlacement offerwallPlacement;

	/// <summary>
	/// Time.time of the last reward grant; zero means nothing has been granted yet.
	/// </summary>
	private float GetRewardTime;

	// True from a spend request until the ad network answers it.
	private bool spendPending;
	public void ShowOfferwall()
	{
		if (offerwallPlacement != null)
		{
			offerwallPlacement.RequestContent();
		}
	}

	public void QueryPoint()
	{
		Tapjoy.GetCurrencyBalance();
	}

	void OnEnable()
	{
		// Cleared on enable so a spend still unanswered when the component was disabled cannot
		// block rewards after it is re-enabled.
		spendPending = false;

		TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;

		TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;

		TJPlacement.OnContentReady += HandlePlacementContentReady;

		TJPlacement.OnContentShow += HandlePlacementContentShow;

		TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;


		TJPlacement.OnPurchaseRequest += HandleOnPurchaseRequest;

		TJPlacement.OnRewardRequest += HandleOnRewardRequest;

		Tapjoy.OnAwardCurrencyResponse += HandleAwardCurrencyResponse;

		Tapjoy.OnAwardCurrencyResponseFailure += HandleAwardCurrencyResponseFailure;

		Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;

		Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;

		Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;

		Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;

		Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;

		Tapjoy.OnVideoStart += HandleVideoStart;

		Tapjoy.OnVideoError += HandleVideoError;

		Tapjoy.OnVideoComplete += HandleVideoComplete;

		// Created only when no placement was assigned; the name must match the "Offerwall" check
		// in HandlePlacementRequestSuccess, or the content is never shown.
		if (offerwallPlacement == null)
		{
			offerwallPlacement = TJPlacement.CreatePlacement("Offerwall");
		}
	}

	void OnDisable()
	{
		// Removes every handler added in OnEnable, so the static events stop calling into this
		// component while it is disabled or destroyed.
		TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;

		TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;

		TJPlacement.OnContentReady -= HandlePlacementContentReady;

		TJPlacement.OnContentShow -= HandlePlacementContentShow;

		TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;


		TJPlacement.OnPurchaseRequest -= HandleOnPurchaseRequest;

		TJPlacement.OnRewardRequest -= HandleOnRewardRequest;

		Tapjoy.OnAwardCurrencyResponse -= HandleAwardCurrencyResponse;

		Tapjoy.OnAwardCurrencyResponseFailure -= HandleAwardCurrencyResponseFailure;

		Tapjoy.OnSpendCurrencyResponse -= HandleSpendCurrencyResponse;

		Tapjoy.OnSpendCurrencyResponseFailure -= HandleSpendCurrencyResponseFailure;

		Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;

		Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;

		Tapjoy.OnEarnedCurrency -= HandleEarnedCurrency;

		Tapjoy.OnVideoStart -= HandleVideoStart;

		Tapjoy.OnVideoError -= HandleVideoError;

		Tapjoy.OnVideoComplete -= HandleVideoComplete;
	}

    #region TJPlacement delegate functions

    public void HandlePlacementRequestSuccess(TJPlacement placement)
    {
        // Content is shown straight after a successful request, but only for the placement named
        // "Offerwall"; content for other placements is left unshown.
        if (placement.IsContentAvailable())
        {

            if (placement.GetName()=="Offerwall")
            {
                placement.ShowContent();
            }

        }
    }



    public void HandlePlacementRequestFailure(TJPlacement placement, string error)
    {
    }



    public void HandlePlacementContentReady(TJPlacement placement)
    {
        if (placement.IsContentAvailable())
        {
        }
    }



    public void HandlePlacementContentShow(TJPlacement placement)
    {
    }



    public void HandlePlacementContentDismiss(TJPlacement placement)
    {
    }


    #endregion

    #region TJActionRequest delegate functions

    private void HandleOnPurchaseRequest(TJPlacement placement, TJActionRequest request, string productId)
	{
        // Marks the request completed without granting anything here.
        request.Completed();
	}



	private void HandleOnRewardRequest(TJPlacement placement, TJActionRequest request, string itemId, int quantity)
	{
        // Completes the reward request without giving the item; currency rewards arrive through
        // the balance query instead.
        request.Completed(); 
	}
	#endregion

    #region TapjoyConnect delegate functions

    public void HandleAwardCurrencyResponse(string currencyName, int balance)
    {
    }



    public void HandleAwardCurrencyResponseFailure(string error)
    {
    }



    public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
    {
        // Ignores empty balances and any answer that arrives while an earlier spend is still
        // unanswered, so the same balance is not granted twice.
        if (balance > 0 && !spendPending)
        {
            // Grants when no grant has happened yet or at least 0.1 s have passed since the last
            // one. Example: last grant at 12.00 s, a response at 12.05 s is not granted, one at
            // 12.10 s is. The spend below runs either way.
            if (Time.time >= GetRewardTime + 0.1f || GetRewardTime <= 0)
            {
                Manager_Billing.Instance.OnADSuccess(ADType.Offerwall, "tapjoy", ADRewardType.Cash, balance);
                GetRewardTime = Time.time;
            }

            // Set before the spend call so any balance answer that arrives in between is skipped;
            // either spend handler clears it.
            spendPending = true;
            // Spends the whole balance, so the next query starts from zero unless new currency has
            // been earned.
            Tapjoy.SpendCurrency(balance);
        }
    }



    public void HandleGetCurrencyBalanceResponseFailure(string error)
    {
    }



    public void HandleSpendCurrencyResponse(string currencyName, int balance)
    {
        spendPending = false;
    }



    public void HandleSpendCurrencyResponseFailure(string error)
    {
        spendPending = false;
    }



    public void HandleEarnedCurrency(string currencyName, int amount)
    {
    }



    public void HandleVideoStart()
    {
    }



    public void HandleVideoError(string status)
    {
    }



    public void HandleVideoComplete()
    {
    }
    #endregion
}
