// Stand-in for the app store's billing (OBTAVEL.IAP) and its buy button: the store answers unpaid, so no
// purchase succeeds on its own; only the host (a test) raises a success.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL.IAP
{
	public enum Products { SKU_ADMOB }

	public enum ProductType { NonConsumable }

	/// <summary>A product of the game, its id in the store and its kind.</summary>
	[Serializable]
	public class ProductProperties
	{
		public Products product;
		public string sku;
		public ProductType type;

		public ProductProperties(Products product, string sku, ProductType type)
		{
			this.product = product;
			this.sku = sku;
			this.type = type;
		}
	}

	public static class BillingManager
	{
		public static event Action<ProductProperties> OnPurchaseSucceded;

		/// <summary>Asks the store to buy the product: it answers unpaid and raises nothing.</summary>
		public static void Purchase(ProductProperties product) => Host.Print("[billing] purchase " + product.sku + ": not paid");

		/// <summary>Host side (tests): the store reports the product as paid.</summary>
		public static void StoreReportsPaid(ProductProperties product)
		{
			Host.Print("[billing] purchase succeeded: " + product.sku);
			OnPurchaseSucceded?.Invoke(product);
		}
	}

	/// <summary>The store's buy button: asks the store for its product when clicked.</summary>
	[RequireComponent(typeof(Button))]
	public class PurchaseButton : MonoBehaviour
	{
		public ProductProperties product;

		void Awake() => GetComponent<Button>().onClick.AddListener(() => BillingManager.Purchase(product));
	}
}
