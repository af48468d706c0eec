using System;
using System.Collections.Generic;
using System.Text;

namespace Talritix.NTag
{
	/// <summary>
	/// Base of frames that hold a list of one-to-many items, e.g. an instrument (key) played by
	/// several musicians (names).
	/// </summary>
	[Serializable]
	public abstract class OneManyFrameBase : MetaFrameBase
	{
		private OneManyDataValues activeData;
		private OneManyDataValues backupData;

		protected OneManyFrameBase()
		{
			activeData = new OneManyDataValues();
			activeData.Items = new List<OneManyItem>();
		}

		/// <summary>
		/// The items of this frame, for hashing and printing.
		/// </summary>
		[FrameData(typeof(OneManyDataConverter))]
		protected List<OneManyItem> itemList
		{
			get { return activeData.Items; }
		}

		/// <summary>
		/// The items of this frame, in the order they were added.
		/// </summary>
		public OneManyItem[] Items
		{
			get { return activeData.Items.ToArray(); }
		}

		/// <summary>
		/// Create a new item with the key and names given and add it to this frame.
		/// </summary>
		public OneManyItem CreateNewItem(string key, string[] names)
		{
			OneManyItem item = new OneManyItem(key, names);
			activeData.Items.Add(item);
			SendPropertyChanged("Items");
			return item;
		}

		/// <summary>
		/// Remove an item from this frame.
		/// </summary>
		/// <returns>True if the item was in the frame.</returns>
		public bool RemoveItem(OneManyItem item)
		{
			if (!activeData.Items.Remove(item)) return false;
			SendPropertyChanged("Items");
			return true;
		}

		protected override void OnBeginEdit()
		{
			// The items are edited in place, so each one is copied too.
			backupData = new OneManyDataValues();
			backupData.Items = new List<OneManyItem>();
			foreach (OneManyItem item in activeData.Items) {
				backupData.Items.Add(new OneManyItem(item.Key, item.GetNames()));
			}
		}

		protected override void OnCancelEdit()
		{
			activeData = backupData;
		}

		protected override void OnEndEdit()
		{
			backupData = null;
		}

		private sealed class OneManyDataValues : DataValuesBase
		{
			private List<OneManyItem> items;
			public List<OneManyItem> Items { get { return items; } set { items = value; } }
		}
	}

	/// <summary>
	/// Converts a list of OneManyItems for hashing and printing.
	/// </summary>
	public sealed class OneManyDataConverter : IFrameDataConverter
	{
		public int GetDataHash(string name, object data)
		{
			return GetDataString(name, data, true).GetHashCode();
		}

		public string GetDataString(string name, object data, bool fullExpand)
		{
			List<OneManyItem> items = (List<OneManyItem>) data;
			if (!fullExpand) return string.Format("items:{0}", items.Count);
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < items.Count; i++) {
				if (i > 0) sb.Append(",");
				sb.Append(items[i].ToString());
			}
			return sb.ToString();
		}
	}

	/// <summary>
	/// Converts the genre number list of a GenresFrame for hashing and printing.
	/// </summary>
	public sealed class GenresFrameDataConverter : IFrameDataConverter
	{
		public int GetDataHash(string name, object data)
		{
			return (name + GetDataString(name, data, true)).GetHashCode();
		}

		public string GetDataString(string name, object data, bool fullExpand)
		{
			if (data == null) return string.Empty;
			return NTagUtils.IntArrayToString(((List<int>) data).ToArray(), ",");
		}
	}
}
