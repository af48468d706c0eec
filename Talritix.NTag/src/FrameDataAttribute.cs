using System;

namespace Talritix.NTag
{
	/// <summary>
	/// Member of a frame to be fed into its IFrameDataConverter for the frame's hash code and text.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field,AllowMultiple=false)]
	public sealed class FrameDataAttribute : Attribute
	{
		/// <summary>
		/// Without an explicit converter type, items are encoded with DefaultFrameDataConverter.
		/// </summary>
		private Type framerType = typeof(DefaultFrameDataConverter);
		/// <summary>
		/// Constructor for a 'plain' frame data encoder (default)
		/// </summary>
		public FrameDataAttribute()
		{
		}

		/// <summary>
		/// Constructor for a specific IFrameDataConverter
		/// </summary>
		public FrameDataAttribute(Type framerType)
		{
			// The type is stored without any check that it implements IFrameDataConverter.
			this.framerType = framerType;
		}

		/// <summary>
		/// The type of the converter for this item. Must implement IFrameDataConverter
		/// </summary>
		public Type FramerType
		{
			get { return this.framerType; }
		}
	}

    [Serializable]
    [FrameImplementer(FrameID.MusicianCredits)]
    public class MusicianListFrame : OneManyFrameBase
    {
        public MusicianListFrame()
        {
            this.ID = FrameID.MusicianCredits;
        }
    }
}
