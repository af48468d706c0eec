using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Text;

namespace Talritix.NTag
{
	/// <summary>
	/// Base of every meta frame. It carries the frame ID and the external header state, runs the
	/// edit pattern (BeginEdit/CancelEdit/EndEdit drive OnBeginEdit/OnCancelEdit/OnEndEdit),
	/// raises PropertyChanged, and builds the hash code and text of a frame from its members
	/// marked [FrameData], each through the IFrameDataConverter that the attribute names.
	/// </summary>
	[Serializable]
	public abstract class MetaFrameBase : IMetaFrame, IEditableObject, INotifyPropertyChanged, ICloneable
	{
		private FrameID id = FrameID.None;
		private bool unsynch;
		private int externalVersion;
		private string externalID;
		private int externalOffset;
		private bool tagAlterDiscard;
		private bool fileAlterDiscard;
		private bool readOnly;
		private bool compressed;
		private bool encrypted;
		private bool grouped;
		private int encryptID;
		private int groupID;
		private object luggage;
		private bool editing;

		[NonSerialized]
		private PropertyChangedEventHandler propertyChanged;

		/// <summary>
		/// Raised when a frame property changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add { propertyChanged += value; }
			remove { propertyChanged -= value; }
		}

		protected MetaFrameBase()
		{
		}

		#region IMetaFrame Members
		public FrameID ID { get { return id; } set { id = value; } }
		public bool Unsynch { get { return unsynch; } set { unsynch = value; } }
		public int ExternalVersion { get { return externalVersion; } set { externalVersion = value; } }
		public string ExternalID { get { return externalID; } set { externalID = value; } }
		public int ExternalOffset { get { return externalOffset; } set { externalOffset = value; } }
		public bool TagAlterDiscard { get { return tagAlterDiscard; } set { tagAlterDiscard = value; } }
		public bool FileAlterDiscard { get { return fileAlterDiscard; } set { fileAlterDiscard = value; } }
		public bool ReadOnly { get { return readOnly; } set { readOnly = value; } }
		public bool Compressed { get { return compressed; } set { compressed = value; } }
		public bool Encrypted { get { return encrypted; } set { encrypted = value; } }
		public bool Grouped { get { return grouped; } set { grouped = value; } }
		public int EncryptID { get { return encryptID; } set { encryptID = value; } }
		public int GroupID { get { return groupID; } set { groupID = value; } }
		public object Luggage { get { return luggage; } set { luggage = value; } }
		#endregion

		#region Edit pattern
		/// <summary>
		/// Starts an edit; a second BeginEdit before EndEdit/CancelEdit is ignored.
		/// </summary>
		public void BeginEdit()
		{
			if (editing) return;
			OnBeginEdit();
			editing = true;
		}

		/// <summary>
		/// Restores the values as they were at BeginEdit.
		/// </summary>
		public void CancelEdit()
		{
			if (!editing) return;
			OnCancelEdit();
			editing = false;
			SendPropertyChanged(string.Empty);
		}

		/// <summary>
		/// Keeps the edited values.
		/// </summary>
		public void EndEdit()
		{
			if (!editing) return;
			OnEndEdit();
			editing = false;
		}

		protected virtual void OnBeginEdit() { }
		protected virtual void OnCancelEdit() { }
		protected virtual void OnEndEdit() { }
		#endregion

		/// <summary>
		/// Raises PropertyChanged for the named property.
		/// </summary>
		protected void SendPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler h = propertyChanged;
			if (h != null) h(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// The canonical form of a text value: trimmed, and null when nothing is left.
		/// </summary>
		protected static string ToCanonicalString(string value)
		{
			if (value == null) return null;
			string s = value.Trim();
			return s.Length == 0 ? null : s;
		}

		#region Clone
		/// <summary>
		/// A shallow copy of this frame.
		/// </summary>
		public object Clone()
		{
			MetaFrameBase copy = (MetaFrameBase) MemberwiseClone();
			copy.propertyChanged = null;
			return copy;
		}

		/// <summary>
		/// A copy of this frame that shares no data values, lists or buffers with it.
		/// </summary>
		public object DeepClone()
		{
			MetaFrameBase copy = (MetaFrameBase) Clone();
			DataValuesBase.CopyReferences(copy);
			return copy;
		}
		#endregion

		#region Hash and text from [FrameData]
		public override int GetHashCode()
		{
			int h = GetType().FullName.GetHashCode() ^ ((int) id * 397);
			foreach (FrameDataMember m in GetFrameDataMembers(GetType())) {
				h = unchecked(h * 31 + m.Converter.GetDataHash(m.Name, m.GetValue(this)));
			}
			return h;
		}

		/// <summary>
		/// The frame ID followed by the non-empty [FrameData] values, e.g. "Title Text=Song".
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(id.ToString());
			foreach (FrameDataMember m in GetFrameDataMembers(GetType())) {
				string s = m.Converter.GetDataString(m.Name, m.GetValue(this), false);
				if (string.IsNullOrEmpty(s)) continue;
				sb.AppendFormat(" {0}={1}", m.Name, s);
			}
			return sb.ToString();
		}

		/// <summary>
		/// The frame's type, ID, external header state and fully expanded [FrameData] values.
		/// </summary>
		public virtual string Print()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("{0}[{1}] ext:{2} v{3} @{4}", GetType().Name, id, externalID, externalVersion, externalOffset);
			foreach (FrameDataMember m in GetFrameDataMembers(GetType())) {
				sb.AppendFormat("\n    {0}: {1}", m.Name, m.Converter.GetDataString(m.Name, m.GetValue(this), true));
			}
			return sb.ToString();
		}

		private sealed class FrameDataMember
		{
			public string Name;
			public PropertyInfo Property;
			public FieldInfo Field;
			public IFrameDataConverter Converter;

			public object GetValue(object frame)
			{
				return Property != null ? Property.GetValue(frame, null) : Field.GetValue(frame);
			}
		}

		private static readonly Dictionary<Type, FrameDataMember[]> memberCache = new Dictionary<Type, FrameDataMember[]>();
		private static readonly Dictionary<Type, IFrameDataConverter> converterCache = new Dictionary<Type, IFrameDataConverter>();

		private static FrameDataMember[] GetFrameDataMembers(Type t)
		{
			lock (memberCache) {
				FrameDataMember[] members;
				if (memberCache.TryGetValue(t, out members)) return members;

				List<FrameDataMember> list = new List<FrameDataMember>();
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				for (Type tt = t; tt != null && tt != typeof(object); tt = tt.BaseType) {
					foreach (MemberInfo mi in tt.GetMembers(flags | BindingFlags.DeclaredOnly)) {
						if (!(mi is PropertyInfo) && !(mi is FieldInfo)) continue;
						FrameDataAttribute[] attrs = (FrameDataAttribute[]) mi.GetCustomAttributes(typeof(FrameDataAttribute), false);
						if (attrs.Length != 1) continue;
						FrameDataMember m = new FrameDataMember();
						m.Name = mi.Name;
						m.Property = mi as PropertyInfo;
						m.Field = mi as FieldInfo;
						m.Converter = GetConverter(attrs[0].FramerType);
						list.Add(m);
					}
				}
				// Name order keeps hash and text the same whatever order reflection gives.
				list.Sort(delegate(FrameDataMember a, FrameDataMember b) { return string.CompareOrdinal(a.Name, b.Name); });
				members = list.ToArray();
				memberCache[t] = members;
				return members;
			}
		}

		private static IFrameDataConverter GetConverter(Type converterType)
		{
			lock (converterCache) {
				IFrameDataConverter c;
				if (!converterCache.TryGetValue(converterType, out c)) {
					c = (IFrameDataConverter) Activator.CreateInstance(converterType);
					converterCache[converterType] = c;
				}
				return c;
			}
		}
		#endregion
	}

	/// <summary>
	/// Base of the private classes that hold a frame's editable values, so a frame can snapshot
	/// them at BeginEdit and swap them back at CancelEdit.
	/// </summary>
	[Serializable]
	public abstract class DataValuesBase
	{
		/// <summary>
		/// A copy of these values that shares no lists, arrays or nested values with this one.
		/// </summary>
		public T DeepClone<T>() where T : DataValuesBase
		{
			object copy = MemberwiseClone();
			CopyReferences(copy);
			return (T) copy;
		}

		/// <summary>
		/// Replaces, in an object just made by MemberwiseClone, every array, list and
		/// DataValuesBase field by a copy of its own.
		/// </summary>
		internal static void CopyReferences(object copy)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = copy.GetType(); t != null && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo fi in t.GetFields(flags)) {
					object v = fi.GetValue(copy);
					if (v == null) continue;
					if (v is DataValuesBase) {
						fi.SetValue(copy, ((DataValuesBase) v).DeepClone<DataValuesBase>());
					} else if (v is Array) {
						fi.SetValue(copy, ((Array) v).Clone());
					} else if (v is IList && v.GetType().IsGenericType) {
						fi.SetValue(copy, Activator.CreateInstance(v.GetType(), v));
					}
				}
			}
		}
	}
}
