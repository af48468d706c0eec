using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Xml;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace Talritix.NTag
{
	/// <summary>
	/// Serializable parent for XML based settings.
	/// Handles ToString and saving to serialized XML with a root of &lt;options&gt;
	/// </summary>
	[Serializable]
	public abstract class XmlOptionBase : OptionTypeDescriptor, ICloneable
	{
		public const string RootNodeName	= "options";
		public const string BaggageGroupNodeName	= "baggage";
		public const string BaggageNodeName	= "bag";
		public const string AdhocGroupNodeName = "adhoc";

		private const string CountAttrName					= "count";
		private const string IndexAttrName = "index";
		private const string NameAttrName = "name";
		private const string TypeAttrName = "type";
		private const string NullAttrName = "null";
		private const string PropTypeAttrName = "type";
		private const string PropLengthAttrName = "length";
		private const string PropItemAttrName = "item";
		private const string PropIndexAttrName = "index";

		/// <summary>
		/// When any child values have changed, this event is fired. This event is not fired for adhoc fields
		/// </summary>
		public event EventHandler OnOptionsChanged;

		private StringBuilder sb;
		private List<XmlOptionData> datalist;
		private Dictionary<string, XmlOptionBase> baggage;
		private Dictionary<string, object> adhocs;


		/// <summary>
		/// Constructor for an empty options class
		/// </summary>
		public XmlOptionBase()
		{
			sb = new StringBuilder();
			adhocs = new Dictionary<string, object>();
		}

		/// <summary>
		/// The hash is built from the current option names and values, so it changes whenever a
		/// setting changes. Read-only and hidden options are left out, and baggage and adhocs never
		/// count.
		/// </summary>
		public override int  GetHashCode()
		{
			// The shared builder is reset on each call, so two threads calling at once would mix
			// their output.
			sb.Length = 0;
			XmlOptionData[] data = InnerGetOptionData(this, false, false);
			for( int n=0;n<data.Length;n++)
			{
				sb.AppendFormat("{0}={1}", data[n].Name, data[n].Value );
			}
			return sb.ToString().GetHashCode();
		}
		
		public override string  ToString()
		{
			XmlOptionData[] data = InnerGetOptionData(this, true, true);
			int readOnlyCount = 0;
			int hiddenCount = 0;
			for( int n=0;n<data.Length;n++)
			{
				readOnlyCount += data[n].ReadOnly ? 1 : 0;
				hiddenCount += data[n].Hidden ? 1 : 0;
			}
			// When baggage has never been created, the word "null" is printed in place of its count.
			return StringForm("{0}[total:{1},ReadOnly:{2},Hidden:{3},Baggage:{4},Adhoc:{5}]", GetType().Name, data.Length, readOnlyCount,hiddenCount,baggage == null ? NullAttrName : baggage.Count.ToString(), adhocs.Count.ToString()  );
		}

		/// <summary>
		/// Creates a clone of this object
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// This is a shallow copy. The clone shares the baggage and adhoc dictionaries, the
			// event handlers and the builder with this object.
			return this.MemberwiseClone();
		}

		/// <summary>
		/// Copies back every property that has exactly one Category attribute, read by name from
		/// the clone. This undoes edits made on a clone or pulls in its values, and the clone may
		/// be of a different type.
		/// </summary>
		public void DeClone(object clone)
		{
			PropertyInfo[] pi = GetType().GetProperties();
			for (int n = 0; n < pi.Length; n++)
			{
				object[] categoryAttrs = pi[n].GetCustomAttributes(typeof(CategoryAttribute), false);
				if (categoryAttrs.Length != 1)
				{
					continue;
				}

				// When the clone's type has no property with this name, that property is skipped
				// rather than throwing.
				PropertyInfo cpi = clone.GetType().GetProperty(pi[n].Name);
				if(cpi != null)
				{
					pi[n].SetValue(this, cpi.GetValue(clone, null), null);
				}
			}
		}

		/// <summary>
		/// Saves the options to file
		/// </summary>
		/// <param name="filename"></param>
		public void Save(string filename)
		{
			if(filename == null) throw new ArgumentNullException("filename");
			XmlTextWriter writer=null;
			// Close runs only if the writer was made, because a constructor failure leaves the
			// writer null.
			bool created = false;
			try
			{
				writer = new XmlTextWriter(filename, Encoding.UTF8);
				writer.Indentation = 2;
				writer.Formatting = Formatting.Indented;
				created = true;
				
				// write header stuff
				InnerStartDoc(writer);
				// write root node and all entries
				writer.WriteStartElement(RootNodeName);

				// save object
				InnerSaveObject(writer, this);
				// save baggage
				InnerSaveBaggage(writer);
				// save adhocs
				InnerSaveAdhocs(writer);

				// end root node that was started
				writer.WriteEndElement();
				

				// EndDoc
				InnerEndDoc(writer);
			}
			catch(Exception)
			{
				throw;
			}
			finally
			{
				if(created) writer.Close();
			}
		}


		/// <summary>
		/// Loads an XML file into the options dictionary
		/// </summary>
		/// <param name="filename"></param>
		/// <returns>True if the file was found, false if the file was not found</returns>
		public bool Load(string filename)
		{
			if(filename == null) throw new ArgumentNullException("filename");
			// Adhocs are reset before the file check. After any Load the dictionary exists even
			// when the file is missing, and Put and Get need it.
			adhocs = new Dictionary<string, object>();
			if(File.Exists(filename))
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver, external DTDs and entities are not fetched while parsing.
				doc.XmlResolver = null;
				doc.Load(filename);

				// The search for the root name covers the whole document and includes the document
				// element itself. A nested element with the same name makes the count 2, and that
				// throws.
				XmlNodeList nodes = doc.DocumentElement.SelectNodes("//"+RootNodeName);
				
				if(nodes == null || nodes.Count != 1) throw new Exception( StringForm("The file {0} does not contain a single XML <{1}> node", filename, RootNodeName) );

				// load object
				InnerLoadObject(nodes[0], this);

				// after load
				AfterLoad();

				// success
				return true;
			}
			else
			{
				// AfterLoad still runs on a missing file, so subclasses can fill in values when
				// nothing was loaded.
				AfterLoad();
				// cant find it
				return false;
			}
		}

		/// <summary>
		/// Sets properties to default values
		/// </summary>
		public void SetDefaults()
		{
			PropertyInfo[] pi = GetType().GetProperties();
			for( int n=0;n<pi.Length;n++)
			{
				object[] categoryAttrs = pi[n].GetCustomAttributes(typeof(CategoryAttribute), false );
				if(categoryAttrs.Length != 1 )
				{
					continue;
				}

				// A category property with no DefaultValue keeps its current value.
				object[] defaultAttrs = pi[n].GetCustomAttributes(typeof(DefaultValueAttribute), false );
				if(defaultAttrs.Length != 1 )
				{
					continue;
				}

				pi[n].SetValue(this, ((DefaultValueAttribute)defaultAttrs[0]).Value, null);
			}
		}

		/// <summary>
		/// Notifies that the options have changed
		/// </summary>
		/// <param name="sender"></param>
		public void SendChanged(object sender)
		{
			if(OnOptionsChanged != null) OnOptionsChanged(sender, new EventArgs());
		}

		public XmlOptionData[] GetXmlOptionData( bool includeReadonly, bool includeHidden)
		{
			return InnerGetOptionData(this, includeReadonly, includeHidden);
		}

		/// <summary>
		/// Returns a simple set of options that were retrieved from GetXmlOptionData
		/// </summary>
		/// <param name="includeReadonly"></param>
		/// <param name="includeHidden"></param>
		/// <returns></returns>
		public Dictionary<string, object> GetOptions(bool includeReadonly, bool includeHidden)
		{
			XmlOptionData[] xdlist = InnerGetOptionData(this, includeReadonly, includeHidden);
			Dictionary<string, object> d = new Dictionary<string, object>();
			for( int n=0;n<xdlist.Length;n++)
			{
				// Names come from distinct property names, so Add never sees a duplicate.
				d.Add(xdlist[n].Name, xdlist[n].Value);
			}
			return d;
		}

		/// <summary>
		/// Called after complete load of data
		/// </summary>
		protected virtual void AfterLoad()
		{
		}

		///////////////////////////////////////////////
		// check helpers
		///////////////////////////////////////////////
		protected void CheckNullOrEmpty( string name, string value )
		{
			if(value == null)
			{
				throw new ArgumentNullException(name);
			}
			else if ( value.Length == 0 )
			{
				throw new ArgumentException(string.Format("String argument cannot be zero length: {0}", name));
			}
		}

		protected void CheckRange(string name, int value, int min, int max )
		{
			if(value < min || value > max )
			{
				throw new ArgumentOutOfRangeException(null, string.Format("Argument {0} value {1} is outside of the valid range {2}-{3}", name, value, min, max ) );
			}
		}

		#region adhoc interface
		/// <summary>
		/// Sets a non-persisted property
		/// </summary>
		/// <param name="key">Item key, cannot be null</param>
		/// <param name="data">Item value, can be null</param>
		public void Put( string key, object data )
		{
			// A null key throws from the dictionary.
			adhocs[key] = data;
		}

		/// <summary>
		/// Retrieves a non-persisted string property with a default of null
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public string Get( string key )
		{
			return Get(key, null);
		}

		/// <summary>
		/// Retrieves a non-persisted string property 
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public string Get( string key, string defaultValue )
		{
			if(adhocs.ContainsKey(key) )
			{
				// The cast throws InvalidCastException when the stored value is not of the
				// asked-for type. The same holds for the typed getters below.
				return (string)adhocs[key];
			}
			else return defaultValue;
		}

		/// <summary>
		/// Retrieves a non-persisted int property with a default of 0
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public int GetInt( string key )
		{
			return GetInt(key, 0);
		}

		/// <summary>
		/// Retrieves a non-persisted int property
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public int GetInt( string key, int defaultValue )
		{
			if(adhocs.ContainsKey(key) )
			{
				return (int)adhocs[key];
			}
			else return defaultValue;
		}

		/// <summary>
		/// Retrieves a non-persisted bool property with a default of false
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool GetBool( string key )
		{
			return GetBool(key, false);
		}

		/// <summary>
		/// Retrieves a non-persisted bool property 
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool GetBool( string key, bool defaultValue )
		{
			if(adhocs.ContainsKey(key) )
			{
				return (bool)adhocs[key];
			}
			else return defaultValue;
		}

		/// <summary>
		/// Retrieves a non-persisted Rectangle property, with default of Rectangle.Empty
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public Rectangle GetRect( string key )
		{
			return GetRect(key, Rectangle.Empty );
		}

		/// <summary>
		/// Retrieves a non-persisted Rectangle property
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public Rectangle GetRect( string key, Rectangle defaultValue )
		{
			if(adhocs.ContainsKey(key) )
			{
				return (Rectangle)adhocs[key];
			}
			else return defaultValue;
		}

		/// <summary>
		/// Retrieves any non-persisted data, with a default of default(T)
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public T Get<T>( string key )
		{
			if(adhocs.ContainsKey(key) )
			{
				return (T)adhocs[key];
			}
			else return default(T);
		}
#endregion

		#region baggage interface
		/// <summary>
		/// Gets a baggage item
		/// </summary>
		/// <param name="bagKey"></param>
		/// <returns></returns>
		public XmlOptionBase GetBaggage(string bagKey )
		{
			if(baggage == null)
			{
				baggage = new Dictionary<string, XmlOptionBase>();
			}
			// Throws KeyNotFoundException for an unknown key, even just after the dictionary was
			// created.
			return baggage[bagKey];
		}

		/// <summary>
		/// Sets a baggage item
		/// </summary>
		/// <param name="bagKey"></param>
		/// <param name="bagData"></param>
		/// <returns>Total baggage count</returns>
		public int PutBaggage(string bagKey, XmlOptionBase bagData )
		{
			if(baggage == null)
			{
				baggage = new Dictionary<string, XmlOptionBase>();
			}
			// Adding replaces any existing entry under the same key, so keys stay unique.
			if(baggage.ContainsKey(bagKey) ) baggage[bagKey] = bagData;
			else baggage.Add(bagKey, bagData);
			return baggage.Count;
		}

		/// <summary>
		/// Gets all current baggageKeys to retrieve
		/// </summary>
		/// <returns></returns>
		public string[] GetBaggageKeyNames()
		{
			if(baggage == null ) return new string[0];
			else
			{
				string[] names = new string[baggage.Count];
				int n = 0;
				foreach( KeyValuePair<string, XmlOptionBase> kvp in baggage )
				{
					names[n++]=kvp.Key;
				}
				return names;
			}
		}

		/// <summary>
		/// Removes a baggage item
		/// </summary>
		/// <param name="bagKey"></param>
		/// <returns></returns>
		public bool RemoveBaggage(string bagKey)
		{
			if(baggage == null ) return false;
			else if(baggage.ContainsKey(bagKey) )
			{
				baggage.Remove(bagKey);
				return true;
			}
			else return false;
		}
		#endregion

		#region inner save
		private void InnerSaveObject(XmlTextWriter writer, object obj)
		{
			// get options
			XmlOptionData[] options = InnerGetOptionData(obj, true, true);

			// sort them
			Array.Sort<XmlOptionData>(options);

			// write them
			for (int m = 0; m < options.Length; m++)
			{
				// The property name becomes the element name, so it must be a valid XML name.
				writer.WriteStartElement(options[m].Name);
			
				// check for null value
				if (options[m].Value == null)
				{
					writer.WriteAttributeString(NullAttrName, bool.TrueString);
				}
				else if (options[m].Value.GetType().IsArray)
				{
					// array
					Type t = options[m].Value.GetType().GetElementType();
					// The converter is taken from the element type, so every item of an array uses
					// one converter.
					TypeConverter converter = TypeDescriptor.GetConverter(t);

					// test
					if (converter == null)
					{
						throw new NotSupportedException(StringForm("No type converter for array type {0} name {1}", t.FullName, options[m].Name));
					}

					Array arr = (Array)options[m].Value;
					if (arr.Rank != 1)
					{
						throw new NotSupportedException(StringForm("Array rank {0} name {1}", arr.Rank, options[m].Name));
					}
					// Only the short element type name is written. Load rebuilds the array from
					// the property's own type and uses only the length.
					writer.WriteAttributeString(PropTypeAttrName, t.Name);
					writer.WriteAttributeString(PropLengthAttrName, arr.Length.ToString());

					// handle items
					for (int n = 0; n < arr.Length; n++)
					{
						writer.WriteStartElement(PropItemAttrName);
						writer.WriteAttributeString(PropIndexAttrName, n.ToString());
						// check for null value
						object value = arr.GetValue(n);
						if (value == null)
						{
							writer.WriteAttributeString(NullAttrName, bool.TrueString);
						}
						else
						{
							// Invariant culture keeps numbers and dates readable on machines with
							// other regional settings.
							writer.WriteString(converter.ConvertToString(null, CultureInfo.InvariantCulture, value));
						}
						writer.WriteEndElement();
					}
				}
				else
				{
					// not an array
					// test for type converter
					TypeConverter converter = TypeDescriptor.GetConverter(options[m].Value);
					if (converter == null)
					{
						throw new NotSupportedException(StringForm("No type converter for type {0} name {1}", options[m].Value.GetType().FullName, options[m].Name));
					}
					
					string stringValue = converter.ConvertToString(null, CultureInfo.InvariantCulture, options[m].Value);

					// save type name
					writer.WriteAttributeString(TypeAttrName, options[m].Value.GetType().Name);
					// save value
					writer.WriteString(stringValue);
				}
				writer.WriteEndElement();
			}
		}
		#endregion

		#region inner load
		private void InnerLoadObject(XmlNode startNode, object obj)
		{
			XmlNodeList nodes = startNode.ChildNodes;
			for(int m=0;m<nodes.Count;m++)
			{
				XmlNode node = nodes[m];

				// special case for baggage and adhocs
				if(node.Name == BaggageGroupNodeName)
				{
					InnerLoadBaggage(node);
					continue;
				}
				else if(node.Name == AdhocGroupNodeName)
				{
					InnerLoadAdhocs(node);
					continue;
				}

				PropertyInfo pi = obj.GetType().GetProperty(node.Name);
				string isNull = GetAttr(node, NullAttrName, null);
				if(isNull == bool.TrueString)
				{
					// handle null value
					if(pi != null) pi.SetValue(obj, null, null);
					continue;
				}

				if(pi == null)
				{
					// Unknown elements are logged and ignored, so files from older builds still
					// load.
					Console.WriteLine( "## Property name {0} not found to load", node.Name );
					continue;
				}

				if (pi.PropertyType.IsArray)
				{
					// handle array
					int len = int.Parse(GetAttr(node, PropLengthAttrName, "-1"));
					if(len == -1) 
					{
						throw new InvalidOperationException("No length attribute for array");
					}

					Type elementType = pi.PropertyType.GetElementType();
					TypeConverter c = TypeDescriptor.GetConverter(elementType);
					if(c == null)
					{
						throw new InvalidOperationException( StringForm( "No converter for name {0} array type {1}", node.Name, elementType.Name ) );
					}

					// test child count
					if(node.ChildNodes.Count != len )
					{
						throw new InvalidOperationException( StringForm("Array length {0} does not match child node count {1}", len, node.ChildNodes.Count) );
					}

					// create array
					Array arr = Array.CreateInstance(elementType, len);
					for(int n=0;n<len;n++)
					{
						XmlNode itemNode = node.ChildNodes[n];

						isNull = GetAttr(itemNode, NullAttrName, null);

						if(isNull == bool.TrueString)
						{
							// Null items are left as the element type's default, which is null for
							// reference types and zero for value types.
							continue;
						}

						arr.SetValue(c.ConvertFromString(null, CultureInfo.InvariantCulture, itemNode.InnerText), n);
					}
					// write array
					pi.SetValue(obj, arr, null );
				}
				else
				{
					TypeConverter c = TypeDescriptor.GetConverter(pi.PropertyType);
					if(c == null)
					{
						throw new InvalidOperationException( StringForm( "No converter for name {0} type {1}", node.Name, pi.PropertyType.Name ) );
					}

					// handle regular fields
					pi.SetValue(obj, c.ConvertFromString(null, CultureInfo.InvariantCulture, node.InnerText), null );
				}
			}
		}

		#endregion

		#region inner save/load baggage and adhocs

		private void InnerSaveBaggage(XmlTextWriter writer)
		{
			// write baggage
			if(baggage == null )
			{
				writer.WriteStartElement(BaggageGroupNodeName);
				writer.WriteAttributeString(NullAttrName, bool.TrueString);
				writer.WriteEndElement();
			}
			else
			{
				// write start baggage node
				writer.WriteStartElement(BaggageGroupNodeName);
				writer.WriteAttributeString(CountAttrName, baggage.Count.ToString() );

				// write nodes
				int n = 0;
				foreach( KeyValuePair<string, XmlOptionBase> kvp in baggage )
				{
					writer.WriteStartElement(BaggageNodeName);
					// The index is written for reading only. Load adds entries by child order and
					// ignores it.
					writer.WriteAttributeString(IndexAttrName, n.ToString());
					writer.WriteAttributeString(NameAttrName, kvp.Key);
					

					// write value
					if(kvp.Value == null )
					{
						writer.WriteAttributeString(NullAttrName, bool.TrueString);
					}
					else
					{
						// The assembly-qualified type name lets Load create the right
						// XmlOptionBase subclass through Type.GetType.
						writer.WriteAttributeString(TypeAttrName, kvp.Value.GetType().AssemblyQualifiedName );
						// The bag's options are written straight inside the bag element. Its own
						// baggage and adhocs are not saved.
						InnerSaveObject(writer, kvp.Value);
					}

					writer.WriteEndElement();
					n++;
				}
				
				// end baggage node
				writer.WriteEndElement();
			}
		}

		private void InnerLoadBaggage(XmlNode n)
		{
			string isNull = GetAttr(n, NullAttrName, null);
			if(isNull == bool.TrueString)
			{
				baggage = null;
			}
			else
			{
				int count = GetAttrInt(n,CountAttrName, 0);
				// A missing or non-numeric count reads as 0, and then any child throws the count
				// mismatch below.
				baggage = new Dictionary<string,XmlOptionBase>(count);

				XmlNodeList kids = n.ChildNodes;
				if(kids.Count != count )
				{
					throw new Exception(StringForm("Baggage child node count {0} expected {1}", kids.Count, count));
				}
				for(int m = 0;m<kids.Count;m++)
				{
					XmlNode kid = kids[m];

					string name = GetAttr(kid, NameAttrName, null);
					int index = GetAttrInt(kid, IndexAttrName, 0);

					isNull = GetAttr(kid, NullAttrName, null);
					
					if(isNull == bool.TrueString)
					{
						// A missing name attribute gives a null key, and that throws here.
						baggage.Add(name, null);
						continue;
					}

					string type = GetAttr(kid, TypeAttrName, null);
					Type t = Type.GetType(type);
					if(t==null)
					{
						throw new Exception(StringForm("Baggage child index {0} type '{1}' cannot be dynamically created", m, type));
					}
					// The type needs a public parameterless constructor and must derive from
					// XmlOptionBase, or the cast throws.
					XmlOptionBase bag = (XmlOptionBase)Activator.CreateInstance(t);

					InnerLoadObject(kid, bag);
					baggage.Add(name, bag);
				}
			}
		}

		private void InnerSaveAdhocs(XmlTextWriter writer)
		{
			// The dictionary always exists, so the group is always written, possibly empty.
			// The summary says adhoc values are non-persisted, but they are saved.
			writer.WriteStartElement(AdhocGroupNodeName);

			foreach( KeyValuePair<string, object> kvp in adhocs )
			{
				// Keys become element names, so each key must be a valid XML name.
				writer.WriteStartElement(kvp.Key);
				if(kvp.Value == null )
				{
					writer.WriteAttributeString(NullAttrName, bool.TrueString );
				}
				else
				{
					Type t = kvp.Value.GetType();
					TypeConverter c = TypeDescriptor.GetConverter(t);
					if(c == null )
					{
						throw new InvalidOperationException("No save type converted exists for Type " + t.FullName );
					}

					writer.WriteAttributeString(TypeAttrName, t.AssemblyQualifiedName );
					writer.WriteString( c.ConvertToInvariantString(kvp.Value) );
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		private void InnerLoadAdhocs(XmlNode n)
		{
			foreach( XmlNode kid in n.ChildNodes )
			{
				string name = kid.Name;
				string isNull = GetAttr(kid, NullAttrName, null);
				if(isNull == bool.TrueString)
				{
					// Add throws on a duplicate element name, and also on a key that Put set
					// before Load. Load clears the dictionary first, so only duplicates inside the
					// file hit this.
					adhocs.Add(name, null );
				}
				else
				{
					// Passing true makes an unresolvable type name throw instead of returning
					// null.
					Type t = Type.GetType(GetAttr(kid, TypeAttrName, null), true);
					TypeConverter c = TypeDescriptor.GetConverter(t);
					if(c == null )
					{
						throw new InvalidOperationException("No load type converted exists for Type " + t.FullName );
					}
					adhocs.Add(name, c.ConvertFromInvariantString(kid.InnerText));
				}
			}
		}
#endregion

		#region inner
		private string StringForm( string format, params object[] args )
		{
			// With no arguments the text is returned as is, so literal braces need no escaping.
			if(args == null || args.Length == 0 ) return format;
			else return string.Format(CultureInfo.InvariantCulture, format, args);
		}
		
		/// <summary>
		/// This reuses one shared list. The returned array is a copy, but calls running at the same
		/// time on one instance would mix up the list.
		/// </summary>
		private XmlOptionData[] InnerGetOptionData(object obj, bool includeReadonly, bool includeHidden)
		{
			// create listing
			if (datalist == null)
			{
				datalist = new List<XmlOptionData>();
			}
			datalist.Clear();

			// write normal options
			PropertyInfo[] pi = obj.GetType().GetProperties();
			for (int n = 0; n < pi.Length; n++)
			{
				XmlOptionData data = new XmlOptionData();
				// Only public properties with exactly one Category attribute become options.
				data.Name = pi[n].Name;

				object[] categoryAttrs = pi[n].GetCustomAttributes(typeof(CategoryAttribute), false);
				if (categoryAttrs.Length != 1)
				{
					continue;
				}
				data.Category = ((CategoryAttribute)categoryAttrs[0]).Category;

				object[] readOnlyAttrs = pi[n].GetCustomAttributes(typeof(ReadOnlyAttribute), false);
				if (readOnlyAttrs.Length == 1)
				{
					ReadOnlyAttribute roa = (ReadOnlyAttribute)readOnlyAttrs[0];
					// A property marked ReadOnly(true) is dropped unless read-only options are
					// asked for, and Browsable(false) is handled the same way for hidden ones.
					if (roa.IsReadOnly && !includeReadonly) continue;
					data.ReadOnly = roa.IsReadOnly;
				}

				object[] browsableAttrs = pi[n].GetCustomAttributes(typeof(BrowsableAttribute), false);
				if (browsableAttrs.Length == 1)
				{
					BrowsableAttribute ba = (BrowsableAttribute)browsableAttrs[0];
					if (!ba.Browsable && !includeHidden) continue;
					data.Hidden = !ba.Browsable;
				}

				object[] defaultAttrs = pi[n].GetCustomAttributes(typeof(DefaultValueAttribute), false);
				if (defaultAttrs.Length == 1)
				{
					DefaultValueAttribute dva = (DefaultValueAttribute)defaultAttrs[0];
					data.DefaultValue = dva.Value;
				}

				data.Value = pi[n].GetValue(obj, null);
				datalist.Add(data);
			}

			return datalist.ToArray();
		}

		private string GetAttr(XmlNode n, string name, string defaultValue)
		{
			// A node with no attributes, such as a text node, would make this throw a null
			// reference.
			XmlAttribute xa = n.Attributes[name];
			if(xa == null) return defaultValue;
			else return xa.Value;
		}

		private int GetAttrInt(XmlNode n, string name, int defaultValue)
		{
			string val = GetAttr(n, name, null);
			if(val == null) return defaultValue;
			int i = 0;
			// Bad numbers fall back to the default instead of throwing.
			if(!int.TryParse(val, out i )) return defaultValue;
			else return i;
		}

		private void InnerStartDoc(XmlTextWriter writer)
		{
			writer.WriteStartDocument();
			// The header comment holds the assembly version, the UTC save time in sortable form
			// and the machine name. It is only informational.
			writer.WriteComment(StringForm("Version {0} Save UTC {1} Machine {2} typeName {3}",GetType().Assembly.GetName().Version,DateTime.UtcNow.ToString("s"),Environment.MachineName,GetType().Name));
		}

		private void InnerEndDoc(XmlTextWriter writer)
		{
			writer.WriteEndDocument();
		}
#endregion
	}
}
