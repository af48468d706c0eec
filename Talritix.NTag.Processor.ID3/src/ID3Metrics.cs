/*
 * Holds fixed ID3 v2 byte sizes for the tag header and each version's frame header, plus the tag
 * marker strings.
 */
namespace Talritix.NTag.Processor.ID3
{
	static class ID3Metrics
	{
		public const int EncLength=1;

		public const int LangLength=3;

		public const int ID3V2HeaderLength=10;

		public const string TagHeaderEyeCatcher="ID3";

		/// <summary>
		/// The footer marker is the header marker reversed.
		/// </summary>
		public const string TagFooterEyeCatcher="3DI";

		public const int V22FrameHeaderLength=6;

		public const int V23FrameHeaderLength=10;

		public const int V24FrameHeaderLength=10;
	}
}
