/*
 * Stores the ID3 processor's settings as named entries in the option store inherited from
 * ProcessorOptionsBase. Each getter reads its entry under a key equal to the property name and
 * supplies a fallback when the entry is unset, and each setter writes back under that same key.
 * The DefaultValue attribute on each property matches the fallback passed to its getter, so change
 * the two together.
 */
using System;
using System.ComponentModel;

namespace Talritix.NTag.Processor.ID3
{
	/// <summary>
	/// Class containing the options that may be passed to the ID3 audio tag processor.
	/// </summary>
	public class ID3ProcessorOptions : ProcessorOptionsBase
	{
		/// <summary>
		/// The attribute gives the enum default as the string "V23", which the enum's type
		/// converter turns into V2VersionType.V23, the same value the getter falls back to.
		/// </summary>
		[DefaultValue(typeof(V2VersionType), "V23")]
		[ShortName("Save V2 Version")]
		[Category("ID3")]
		[Description("Specifies which V2.x version will be saved when the tag is updated")]
		public V2VersionType SaveV2Version
		{
			get { return GetOption<V2VersionType>("SaveV2Version", V2VersionType.V23); }
			set { SetOption("SaveV2Version", value); }
		}
		
		[Description("Specifies if a user text frame is added or updated on file save that describes the tagging library and calling application")]
		[Category("ID3")]
		[DefaultValue(true)]
		[ShortName("Save Tag Generator frame")]
		public bool SaveTagGeneratorFrame
		{
			get { return(GetOptionBool("SaveTagGeneratorFrame", true));}
			set { SetOption("SaveTagGeneratorFrame", value);}
		}

		[ShortName("Save Extended Header")]
		[Category("ID3")]
		[DefaultValue(false)]
		[Description("Specifies if an V2.4 extended header will be saved")]
		public bool SaveExtendedHeader
		{
			get { return(GetOptionBool("SaveExtendedHeader", false));}
			set { SetOption("SaveExtendedHeader", value);}
		}

		[Description("Specifies if tag loading will stop and throw an exception if a frame with an unknown ID is found")]
		[DefaultValue(true)]
		[Category("ID3")]
		[ShortName("Stop on bad Frame ID")]
		public bool StopLoadBadID
		{
			get { return(GetOptionBool("StopLoadBadID", true));}
			set { SetOption("StopLoadBadID", value);}
		}

		/// <summary>
		/// The default pattern accepts an ID of exactly three or four word characters, so "TYE" and
		/// "TYER" match while "TY" and "TYERX" do not.
		/// </summary>
		[Category("ID3")]
		[DefaultValue(@"^\w{3,4}$")]
		[Description("Specifies the regular expression pattern for valid frame IDs")]
		[ShortName("Valid Frame ID pattern")]
		public string ValidFrameIDPattern
		{
			get { return GetOption("ValidFrameIDPattern", @"^\w{3,4}$"); }
			set { SetOption("ValidFrameIDPattern", value); }
		}

		[Category("ID3")]
		[ShortName("Padding Size")]
		[DefaultValue(2048)]
		[Description("Specifies the minimum size of padding bytes at the end of an updated tag")]
		public int PaddingSize
		{
			get { return(GetOptionInt("PaddingSize", 2048));}
			set { SetOption("PaddingSize", value);}
		}

		[Category("ID3")]
		[ShortName("Log Tag Parsing")]
		[Description("Specifies if tag parse processing is logged")]
		[DefaultValue(false)]
		public bool LogParsing
		{
			get {return(GetOptionBool("LogParsing", false));}
			set { SetOption("LogParsing", value);}
		}

		[Description("Specifies if tag save processing is logged")]
		[ShortName("Log Tag Saving")]
		[Category("ID3")]
		[DefaultValue(false)]
		public bool LogUpdate
		{
			get {return(GetOptionBool("LogUpdate", false));}
			set { SetOption("LogUpdate", value);}
		}


		[ShortName("Recognise .tag Extension")]
		[Category("ID3")]
		[DefaultValue(false)]
		[Description("Specifies if the '.tag' file extensions is recognised by the ID3 processor")]
		public bool RecogniseTagExtension
		{
			get {return(GetOptionBool("RecogniseTagExtension", false));}
			set { SetOption("RecogniseTagExtension", value);}
		}

		[Category("ID3")]
		[ShortName("Throw on Malformed Frame")]
		[DefaultValue(false)]
		[Description("Specifies the tag parser will throw an exception when a malformed frame is found")]
		public bool ThrowOnMalformedFrame
		{
			get { return(GetOptionBool("ThrowOnMalformedFrame", false));}
			set { SetOption("ThrowOnMalformedFrame", value);}
		}

		[Category("ID3")]
		[Description("Specifies the byte value to fill an unused ID3 V1 frame")]
		[ShortName("V1 Erase value")]
		[DefaultValue(170)]
		public int V1TagEraseByte
		{
			// The stored int is cast to byte and then widened back to int, which keeps only its
			// low eight bits; a value written through the setter below lies in 0..255, so the cast
			// leaves it unchanged.
			get {return((byte)GetOptionInt("V1TagEraseByte", 170));}
			set { 
				// The bounds are inclusive: 0 and 255 are stored, while -1 or 256 throw
				// ArgumentException before anything is written.
				if(value < 0 || value > 255) {
					throw new ArgumentException("The value must be from 0 to 255");
				}
				
				SetOption("V1TagEraseByte", value);}
		}

		[ShortName("Save V1 Tag")]
		[Category("ID3")]
		[DefaultValue(true)]
		[Description("Specifies if an ID3 V1.1 frame will be added to updated tags")]
		public bool SaveV1
		{
			get {return(GetOptionBool("SaveV1", true));}
			set { SetOption("SaveV1", value);}
		}

	}
}
