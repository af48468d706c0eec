using System;

namespace Talritix.NTag.Processor.ID3
{
	/// <summary>
	/// Attribute to indicate that a class may be used to parse ID3 frames.
	/// 
	/// Any class that is intended to be used by reflection to parse ID3 frames should have this attribute.
	/// </summary>
	[AttributeUsage(System.AttributeTargets.All, AllowMultiple=false)]
		internal sealed class ID3FrameParserAttribute : Attribute
	{
		/// <summary>
		/// This is a marker only. It carries no data, and a target may have it at most once.
		/// </summary>
		public ID3FrameParserAttribute() {}
	}


}
