using System;

namespace Talritix.NTag.Processor.ID3
{
	/// <summary>
	/// Carries the description of a frame that could not be read.
	/// </summary>
	public class MalformedFrameEventArgs : EventArgs
	{
		private string message;

		public MalformedFrameEventArgs(string message)
		{
			this.message = message;
		}

		public string Message
		{
			get { return this.message; }
		}
	}
}
