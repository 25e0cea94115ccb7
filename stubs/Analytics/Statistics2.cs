// Stand-in for the analytics dispatcher: turns each call into a named event with its parameters and passes it to every provider added with addProvider.
using System.Collections.Generic;

public static class Statistics2
{
	public class UserData
	{
		public string playerId;
		public int level;
		public int launch;
	}

	public class VersionData
	{
		public string buildVersion;
		public int analyticsInstallVersion;
		public int analyticsActiveVersion;
	}

	static readonly List<Statistics2Provider> providers = new List<Statistics2Provider>();

	public static void addProvider(Statistics2Provider provider)
	{
		providers.Add(provider);
	}

	public static void init(VersionData versionData)
	{
		foreach (var provider in providers)
			provider.init(versionData);
	}

	public static void setPlayerContext(UserData userData, VersionData versionData)
	{
		foreach (var provider in providers)
			provider.setPlayerContext(userData, versionData);
	}

	public static void logEvent(string eventName, StatisticsParameters parameters)
	{
		parameters = parameters ?? new StatisticsParameters();
		foreach (var provider in providers)
			provider.logEvent(eventName, parameters);
	}

	public static void logServiceEvent(string eventName)
	{
		logEvent(eventName, null);
	}

	public static void logAhaMoment()
	{
		logEvent("Aha Moment", null);
	}

	public static void logFlowPoint(string flow, string point)
	{
		var parameters = new StatisticsParameters();
		parameters.setString("flow", flow);
		parameters.setString("point", point);
		logEvent("Flow Point", parameters);
	}

	public static void logFirstSessionStep(int stepId, string stepTitle, long durationMS)
	{
		var parameters = new StatisticsParameters();
		parameters.setInt("stepId", stepId);
		parameters.setString("step", stepTitle);
		parameters.setLong("durationMS", durationMS);
		logEvent("First Session Step", parameters);
	}

	public static void logFirstSessionFinish(object reason, int stepId, string stepTitle)
	{
		var parameters = new StatisticsParameters();
		parameters.setString("reason", reason.ToString());
		parameters.setInt("stepId", stepId);
		parameters.setString("step", stepTitle);
		logEvent("First Session Finish", parameters);
	}

	public static void logLevelUp(int level)
	{
		var parameters = new StatisticsParameters();
		parameters.setInt("level", level);
		logEvent("Level Up", parameters);
	}

	public static void logLevelWin(int level, StatisticsParameters parameters)
	{
		parameters = StatisticsParameters.copy(parameters);
		parameters.setInt("level", level);
		logEvent("Level Win", parameters);
	}

	public static void logLevelLose(int level, StatisticsParameters parameters)
	{
		parameters = StatisticsParameters.copy(parameters);
		parameters.setInt("level", level);
		logEvent("Level Lose", parameters);
	}

	public static void logInnerMoneyPayment(string productId, int quantity, int priceAmount, string currencyId, string category, StatisticsParameters parameters)
	{
		parameters = StatisticsParameters.copy(parameters);
		parameters.setString("productId", productId);
		parameters.setInt("quantity", quantity);
		parameters.setInt("price", priceAmount);
		parameters.setString("currency", currencyId);
		parameters.setString("category", category);
		logEvent("Inner Money Payment", parameters);
	}

	public static void logRealMoneyPaymentInitiated(string transactionId, string productId, InAppPrice price, string category, INativeProduct product, StatisticsParameters parameters)
	{
		logEvent("Real Money Payment Initiated", paymentParameters(transactionId, productId, price, category, parameters));
	}

	public static void logRealMoneyPaymentCancel(string transactionId, string productId, InAppPrice price, string category, INativeProduct product, StatisticsParameters parameters)
	{
		logEvent("Real Money Payment Cancel", paymentParameters(transactionId, productId, price, category, parameters));
	}

	public static void logRealMoneyPayment(string transactionId, string productId, InAppPrice price, string category, INativeProduct product, StatisticsParameters parameters)
	{
		logEvent("Real Money Payment", paymentParameters(transactionId, productId, price, category, parameters));
	}

	static StatisticsParameters paymentParameters(string transactionId, string productId, InAppPrice price, string category, StatisticsParameters parameters)
	{
		parameters = StatisticsParameters.copy(parameters);
		parameters.setString("transactionId", transactionId);
		parameters.setString("productId", productId);
		parameters.setString("price", price != null ? price.ToString() : null);
		parameters.setString("category", category);
		return parameters;
	}
}
