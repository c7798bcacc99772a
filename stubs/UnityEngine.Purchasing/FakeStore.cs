// Stand-in for the app store behind the billing plug-in: products show a fixed price; a purchase is cancelled unless a test pays for it.
using System;

namespace UnityEngine.Purchasing
{
	// Nothing in the game sets these; tests may.
	public static class FakeStore
	{
		// The price every product shows.
		public const string Price = "$0.99";

		// When a test sets it, the next purchase is paid (then it clears); otherwise the user cancels.
		public static bool PayNext;

		internal static void Reset()
		{
			PayNext = false;
		}

		internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;
			readonly ProductCollection collection = new ProductCollection();

			public Store(IStoreListener listener)
			{
				this.listener = listener;
			}

			public ProductCollection products { get { return collection; } }

			public void InitiatePurchase(Product product)
			{
				if (PayNext)
				{
					PayNext = false;
					listener.ProcessPurchase(new PurchaseEventArgs(product));
				}
				else
					listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
			}

			public T GetExtension<T>()
			{
				return this is T extension ? extension : default(T);
			}

			// No purchases to restore.
			public void RestoreTransactions(Action<bool> callback)
			{
				callback(false);
			}
		}
	}
}
