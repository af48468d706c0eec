namespace Talritix.Onyx5.Export
{
	/// <summary>
	/// Marks the controls a plug-in hands to the host.
	/// </summary>
	public interface IBaseControl
	{
	}
}
