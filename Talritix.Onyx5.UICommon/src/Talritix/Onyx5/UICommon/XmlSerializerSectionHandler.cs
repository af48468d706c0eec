using System;
using System.Configuration;
using System.Xml;
using System.Xml.Serialization;

namespace Talritix.Onyx5.UICommon {
	/// <summary>
	/// Deserializa section, e.g. within app.config, files into an object of a
	/// specified class type. For example:
	/// 
	/// &lt;configSections&gt; 
	///   &lt;section name="monkeyParams" type="Talritix.Circus.UI.XmlSerializerSectionHandler, Talritix.Circus.UI, Version=5.0.0.0, Culture=neutral, PublicKeyToken=e0fb1bb1f704b670" /&gt;
	/// &lt;/configSections&gt;
	/// &lt;!-- used by frmSetIn to record monkey params --&gt;
	/// &lt;monkeyParams type="Talritix.Circus.UI.SavedMonkeyParams, Talritix.NTag, Version=5.0.0.0, Culture=neutral, PublicKeyToken=9dbcbb2950ede3b8"&gt;
	///   &lt;KindInfo&gt;PC1ANS4--other-22ANZERTAG-7051VEGA-&lt;/KindInfo&gt;
	///   &lt;DropSizeInfo&gt;6.5-6.8-6.5&lt;/DropSizeInfo&gt;
	///   &lt;!-- this part intentionally left blank --&gt;
	/// &lt;/monkeyParams&gt;
	/// 
	/// NB Version=5.0.0.0 is just whatever the executable is compiled to be.
	/// </summary>
	/// <example>
	/// if (ConfigurationManager.GetSection("monkeyParams") != null)
	///   SavedMonkeyParams.I.CopyTo(MonkeyParams.A);
	/// ----------------------------------------------
	/// private void OnAccept(object sender, EventArgs e) {
    ///   MonkeyParams.A.CopyTo(SavedMonkeyParams.I);
	///   SavedMonkeyParams.I.Save();
	/// }
	/// </example>
	public sealed class XmlSerializerSectionHandler : IConfigurationSectionHandler {
		/// <summary>
		/// Builds a new object on every call and ignores parent, so values from outer config files
		/// are never merged; the section element itself must be the serialized root.
		/// </summary>
		public object Create(object parent, object configContext, XmlNode section) {
            if (section.Attributes["type"] == null)
                throw new ArgumentException(
                    string.Format("configuration section '{0}' does not define the 'type' attribute",
                        section.Name), "type");

            string typename = section.Attributes["type"].Value;
            // Passing true makes an unresolvable type name throw a TypeLoadException rather than
            // return null, so a bad 'type' attribute fails at GetSection time.
            Type t = Type.GetType(typename, true);
            XmlSerializer ser = new XmlSerializer(t);
            // The reader starts at the section node, so its element name must match the root the
            // serializer expects for the type, or Deserialize throws InvalidOperationException.
            return ser.Deserialize(new XmlNodeReader(section));
		}
	}
}
