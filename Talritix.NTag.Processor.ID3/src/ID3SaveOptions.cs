using System;
using System.ComponentModel;

using Talritix.TagCommon;

namespace Talritix.NTag.Processor.ID3 {

#region Base

	/*===============================================================================================================================*/
	///	<summary>	Holds static data and methods common to all ID3 classes.</summary>

	public class ID3Base : ExportBase {

	#region Methods

		/*-------------------------------------------------------------------------------------------------------------------------*/
		///	<summary>	Constructor.</summary>

		public ID3Base() {
		}

	#endregion
	}

#endregion
#region Save Options

	/*===============================================================================================================================*/
	///	<summary>	Defines optional parameters that apply to the saving of ID3 tags.</summary>
	///	<remarks>	A default instance can be used for an options parameter value.</remarks>

	public sealed class ID3SaveOptions : SaveOptionsBase {

	#region Fields

		/// <summary>
		/// Each initializer must match the DefaultValue attribute on its property, since designers
		/// treat a value equal to the attribute as unchanged.
		/// </summary>
		private bool v1 = true;
		private bool extendedHeader;
		/// <summary>
		/// Defaults to V23, in step with the DefaultValue(V2VersionType.V23) attribute on
		/// V2Version.
		/// </summary>
		private V2VersionType v2Version = V2VersionType.V23;

	#endregion
	#region Methods

		/*-------------------------------------------------------------------------------------------------------------------------*/

		public override string ToString() {
			// Formats with the invariant culture so the text, and the hash built from it, does not
			// change with the current culture. Default example:
			// "ID3SaveOptions[v1=True,v2Version=V23,extendedHeader=False]".
			return Utils.StringFormInv("{0}[v1={1},v2Version={2},extendedHeader={3}]", GetType().Name, v1, v2Version, extendedHeader);
		}

		/*-------------------------------------------------------------------------------------------------------------------------*/

		public override int GetHashCode() {
			// Hashes the ToString text, so two instances with equal V1, V2Version and
			// ExtendedHeader values give the same hash. Any new field must also be added to
			// ToString, or instances that differ only in it will hash alike.
			return ToString().GetHashCode();
		}

		/*-------------------------------------------------------------------------------------------------------------------------*/
		///	<summary>	Gets a formatted text representation of the current object.</summary>

		public override string Print() {
			return ToString();
		}

	#endregion
	#region Properties

		/*-------------------------------------------------------------------------------------------------------------------------*/
		///	<summary>	Save the ID3 v1 tag.  The default is true.</summary>

		[Description("Specifies if the ID3 V1 tag will be saved")]
		[Category("Save"), DefaultValue(true), ShortName("V1 Tag")]
		public bool V1 {
			get {
				return v1;
			}
			set {
				v1 = value;
			}
		}

		/*-------------------------------------------------------------------------------------------------------------------------*/
		///	<summary>	V2 Tag Version.  Specifies the type of tag to write.</summary>

		[Description("Specifies which ID3 V2 tag version will be saved")]
		[Category("Save"), DefaultValue(V2VersionType.V23), ShortName("V2 Tag Version")]
		public V2VersionType V2Version {
			get {
				return v2Version;
			}
			// Any V2VersionType value is stored as given; nothing is checked here.
			set {
				v2Version = value;
			}
		}

		/*-------------------------------------------------------------------------------------------------------------------------*/
		///	<summary>	Enable V2 extended header space: default false.</summary>

		[Description("Specifies if an ID3 V2 extended header will be saved")]
		[Category("Save"), DefaultValue(false), ShortName("Extended Header")]
		public bool ExtendedHeader {
			get {
				return extendedHeader;
			}
			set {
				extendedHeader = value;
			}
		}

	#endregion
	}

#endregion
}
