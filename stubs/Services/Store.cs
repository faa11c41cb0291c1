// Stand-in for the app store: every purchase answers unpaid, unless a test sets AnswerPaidForTests.
using System;

namespace Services
{
	public static class Store
	{
		public static bool AnswerPaidForTests { get; set; }

		public static void Buy(string productId, Action<bool> done)
		{
			done?.Invoke(AnswerPaidForTests);
		}
	}
}
