// Stand-in for the TalkingData game analytics SDK: every report is taken and dropped, and TDGAAccount.SetAccount answers null (no account: the service is not available).
using System.Collections.Generic;

public enum AccountType { ANONYMOUS }

public static class TalkingDataGA
{
	public static void OnStart(string appId, string channelId) { }
	public static void OnEnd() { }
	public static void OnEvent(string eventId, Dictionary<string, object> eventData) { }
}

public class TDGAAccount
{
	/// <summary>
	/// Unlike the TalkingData SDK, which returns the account object, this gives null, so calling a
	/// setter such as SetLevel on the result throws NullReferenceException.
	/// </summary>
	public static TDGAAccount SetAccount(string accountId) { return null; }

	public void SetAccountType(AccountType type) { }
	public void SetAccountName(string accountName) { }
	public void SetGameServer(string gameServer) { }
	public void SetLevel(int level) { }
}

public static class TDGAVirtualCurrency
{
	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType) { }
	public static void OnChargeSuccess(string orderId) { }
	public static void OnReward(double virtualCurrencyAmount, string reason) { }
}

public static class TDGAItem
{
	public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency) { }
	public static void OnUse(string item, int itemNumber) { }
}

public static class TDGAMission
{
	public static void OnBegin(string missionId) { }
	public static void OnCompleted(string missionId) { }
	public static void OnFailed(string missionId, string cause) { }
}
