/*
 * Event data holding one boolean, IgnoreAcceptKey, which is false unless it is set through the
 * constructor or later by a handler. The delegate type declared with it is the signature that
 * handlers use.
 */
using System;

namespace Talritix.NTag.FramesManager
{
	public delegate void IgnoreAcceptKeyEventHandler(object sender, IgnoreAcceptKeyEventArgs e);

	[Serializable]
	public class IgnoreAcceptKeyEventArgs : EventArgs
	{      
		private bool ignoreAcceptKey = false;
        
		public IgnoreAcceptKeyEventArgs()
		{
		} 
        
      
		public IgnoreAcceptKeyEventArgs(bool ignoreAcceptKey)
		{
			this.ignoreAcceptKey = ignoreAcceptKey;
		}
        
        
		public bool IgnoreAcceptKey
		{
			get
			{
				return ignoreAcceptKey;
			}
			set
			{
				ignoreAcceptKey = value;
			}
		}
	}
}
