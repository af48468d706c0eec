namespace Talritix.Onyx5.WinApp
{
	/// <summary>The starting point of Onyx.</summary>
	static class AppLauncher
	{
		/// <summary>The main entry point for the application.</summary>
		[System.STAThread]
		static void Main()
		{
			// Visual styles must be on before any window is made.
			System.Windows.Forms.Application.EnableVisualStyles();
			System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
			System.Windows.Forms.Application.Run(new AppWindow());
		}
	}
}
