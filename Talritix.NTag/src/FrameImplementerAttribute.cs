using System;

namespace Talritix.NTag {

	/// <summary>
	/// used to map frame id and type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class FrameImplementerAttribute :Attribute {
		/// <summary>
		/// One attribute per frame ID; AllowMultiple lets a class carry several.
		/// </summary>
		public FrameImplementerAttribute(FrameID id) {
			this.id = id;
		}
		public FrameID ID {
			get{ return this.id; }
		}
		private FrameID id;
	}
}
