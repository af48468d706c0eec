namespace Talritix.Onyx5.WinApp
{
	/// <summary>
	/// The colour themes of the log list: Standard is dark text on the window colour, Reverse
	/// swaps them.
	/// </summary>
	public enum ColorThemeName
	{
		Standard,
		Reverse
	}
}
