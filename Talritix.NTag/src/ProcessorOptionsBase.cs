using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Talritix.NTag
{
	/// <summary>
	/// A short display name for an option property, shown by property grids in place of the
	/// property name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class ShortNameAttribute : Attribute
	{
		private string shortName;

		public ShortNameAttribute(string shortName)
		{
			this.shortName = shortName;
		}

		public string ShortName
		{
			get { return shortName; }
		}
	}

	/// <summary>
	/// Describes an options object to property grids: every property is wrapped in an
	/// OptionPropertyDescriptor, so a [ShortName] is shown as its display name.
	/// </summary>
	[Serializable]
	public abstract class OptionTypeDescriptor : ICustomTypeDescriptor
	{
		protected OptionTypeDescriptor()
		{
		}

		#region ICustomTypeDescriptor Members
		public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
		public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
		public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
		public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
		public EventDescriptor GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
		public PropertyDescriptor GetDefaultProperty() { return TypeDescriptor.GetDefaultProperty(this, true); }
		public object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
		public EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }
		public EventDescriptorCollection GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
		public object GetPropertyOwner(PropertyDescriptor pd) { return this; }

		public PropertyDescriptorCollection GetProperties()
		{
			return Wrap(TypeDescriptor.GetProperties(this, true));
		}

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			return Wrap(TypeDescriptor.GetProperties(this, attributes, true));
		}
		#endregion

		private static PropertyDescriptorCollection Wrap(PropertyDescriptorCollection props)
		{
			PropertyDescriptor[] wrapped = new PropertyDescriptor[props.Count];
			for (int i = 0; i < props.Count; i++) {
				wrapped[i] = new OptionPropertyDescriptor(props[i]);
			}
			return new PropertyDescriptorCollection(wrapped);
		}
	}

	/// <summary>
	/// One option of an XmlOptionBase: its property name, category, flags, default and value.
	/// Options sort by name.
	/// </summary>
	public sealed class XmlOptionData : IComparable<XmlOptionData>
	{
		private string name;
		private string category;
		private bool readOnly;
		private bool hidden;
		private object defaultValue;
		private object value;

		public string Name { get { return name; } set { name = value; } }
		public string Category { get { return category; } set { category = value; } }
		public bool ReadOnly { get { return readOnly; } set { readOnly = value; } }
		public bool Hidden { get { return hidden; } set { hidden = value; } }
		public object DefaultValue { get { return defaultValue; } set { defaultValue = value; } }
		public object Value { get { return value; } set { this.value = value; } }

		public int CompareTo(XmlOptionData other)
		{
			if (other == null) return 1;
			return string.CompareOrdinal(name, other.name);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}={1}", name, value);
		}
	}

	/// <summary>
	/// Base of the options of a tag processor. The option properties keep their values here by
	/// name (GetOption/SetOption); they are saved and loaded as XML through XmlOptionBase, and
	/// BeginEdit/CancelEdit/EndEdit let a settings dialog undo changes.
	/// </summary>
	[Serializable]
	public abstract class ProcessorOptionsBase : XmlOptionBase, IProcessorOptions
	{
		private Dictionary<string, object> values = new Dictionary<string, object>();
		private Dictionary<string, object> editBackup;

		protected ProcessorOptionsBase()
		{
		}

		/// <summary>
		/// The value of an option, converted to <typeparamref name="T"/>, or
		/// <paramref name="defaultValue"/> when it was never set.
		/// </summary>
		public T GetOption<T>(string name, T defaultValue)
		{
			object v;
			if (!values.TryGetValue(name, out v) || v == null) return defaultValue;
			return (T) ConvertTo(v, typeof(T));
		}

		public string GetOption(string name, string defaultValue)
		{
			return GetOption<string>(name, defaultValue);
		}

		public bool GetOptionBool(string name, bool defaultValue)
		{
			return GetOption<bool>(name, defaultValue);
		}

		public int GetOptionInt(string name, int defaultValue)
		{
			return GetOption<int>(name, defaultValue);
		}

		/// <summary>
		/// Set an option by name. When an option property has that name, the value is converted to
		/// the property's type (so "true" or "V24" may be given as text).
		/// </summary>
		public void SetOption(string name, object value)
		{
			if (name == null) throw new ArgumentNullException("name");
			PropertyInfo pi = GetType().GetProperty(name);
			if (pi != null && value != null) value = ConvertTo(value, pi.PropertyType);

			object old;
			if (values.TryGetValue(name, out old) && Equals(old, value)) return;
			values[name] = value;
			SendChanged(this);
		}

		#region IEditableObject Members
		public void BeginEdit()
		{
			if (editBackup == null) editBackup = new Dictionary<string, object>(values);
		}

		public void CancelEdit()
		{
			if (editBackup == null) return;
			values = editBackup;
			editBackup = null;
			SendChanged(this);
		}

		public void EndEdit()
		{
			editBackup = null;
		}
		#endregion

		private static object ConvertTo(object v, Type t)
		{
			if (t.IsInstanceOfType(v)) return v;
			if (t.IsEnum) {
				if (v is string) return Enum.Parse(t, (string) v, true);
				return Enum.ToObject(t, v);
			}
			if (v is string) {
				TypeConverter c = TypeDescriptor.GetConverter(t);
				return c.ConvertFromInvariantString((string) v);
			}
			return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
		}
	}
}
