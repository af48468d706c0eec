using System;

namespace Talritix.NTag.FramesManager
{
	/// <summary>
	/// A frame editor panel as FramesEditor drives it: Startup once, then Activate/Deactivate per
	/// frame shown, Shutdown at the end. Implementers are Controls.
	/// </summary>
	public interface IFrameEditor
	{
		event EventHandler FrameChanged;
		event IgnoreAcceptKeyEventHandler IgnoreAcceptKey;

		void Startup();
		void Activate(IMetaFrame frame);
		void Deactivate();
		void Shutdown();
	}
}
