// Stand-in for the phone's in-app store: answers every purchase unpaid; AnswerPaid is for tests only.
using System;

public static class InAppStore
{
	public static bool AnswerPaid;

	public static void Purchase(string productId, Action<string, bool> onResult)
	{
		Console.WriteLine("[store] purchase " + productId + ": " + (AnswerPaid ? "paid" : "unpaid"));
		onResult(productId, AnswerPaid);
	}
}
