/*
 * Holds the fields of an ownership frame (currency code, price, purchase date and seller) in one
 * private OwnershipDataValues object that every property reads and writes. A setter stores a value
 * only when it differs from the stored one, and then calls SendPropertyChanged with the property's
 * name. Editing runs OnBeginEdit first, then OnCancelEdit or OnEndEdit: begin keeps a DeepClone of
 * the values, cancel makes that clone the active data again, and end drops it.
 */
using System;

namespace Talritix.NTag
{
	/// <summary>
	/// Ownership (ID3v2 OWNE): what was paid, when and to whom.
	/// </summary>
	[Serializable()]
	[FrameImplementer(FrameID.Ownership)]
	public class OwnershipFrame : MetaFrameBase
	{
		/// <summary>
		/// Every property goes through this field, so swapping it on cancel restores all four
		/// values at once.
		/// </summary>
		private OwnershipDataValues activeData;
		private OwnershipDataValues backupData;

		public OwnershipFrame() : base()
		{
			activeData = new OwnershipDataValues();
			ID = FrameID.Ownership;
		}

		#region Properties
		/// <summary>The ISO-4217 currency code of the price.</summary>
		[FrameData]
		public string CurrencyCode
		{
			get { return activeData.CurrencyCode; }
			set
			{
				// The canonical form is what gets compared, so a value whose canonical form
				// matches the stored one raises no change.
				string newVal = ToCanonicalString(value);
				if ( this.activeData.CurrencyCode == newVal ) return;
				this.activeData.CurrencyCode = newVal;
				this.SendPropertyChanged( "CurrencyCode" );
			}
		}

		/// <summary>The price paid.</summary>
		[FrameData]
		public decimal Price
		{
			get { return activeData.Price; }
			set
			{
				// Decimal equality ignores scale: with 1.0 stored, setting 1.00 returns here, and
				// the stored value keeps its scale of 1.
				if ( this.activeData.Price == value ) return;
				this.activeData.Price = value;
				this.SendPropertyChanged( "Price" );
			}
		}

		/// <summary>The date of purchase.</summary>
		[FrameData]
		public DateTime Purchased
		{
			get { return activeData.Purchased; }
			set
			{
				// DateTime equality compares ticks only, so a value that differs only in Kind
				// counts as unchanged and is not stored.
				if ( this.activeData.Purchased == value ) return;
				this.activeData.Purchased = value;
				this.SendPropertyChanged( "Purchased" );
			}
		}

		/// <summary>The seller.</summary>
		[FrameData]
		public string Seller
		{
			get { return activeData.Seller; }
			set
			{
				string newVal = ToCanonicalString(value);
				if ( this.activeData.Seller == newVal ) return;
				this.activeData.Seller = newVal;
				this.SendPropertyChanged( "Seller" );
			}
		}
		#endregion

		#region MetaFrameBase overrides

		protected override void OnBeginEdit()
		{
			this.backupData = activeData.DeepClone<OwnershipDataValues>();
		}

		protected override void OnCancelEdit()
		{
			this.activeData = this.backupData;
		}

		protected override void OnEndEdit()
		{
			this.backupData = null;
		}
		#endregion

		#region OwnershipDataValues
		/// <summary>All actual field data can be found in this subclass of DataValuesBase</summary>
		private sealed class OwnershipDataValues : DataValuesBase
		{
			string currencyCode;
			decimal price;
			DateTime purchased;
			string seller;

			public string CurrencyCode { get { return currencyCode; } set { currencyCode = value; } }
			public decimal Price { get { return price; } set { price = value; } }
			public DateTime Purchased { get { return purchased; } set { purchased = value; } }
			public string Seller { get { return seller; } set { seller = value; } }
		}
		#endregion
	}
}
