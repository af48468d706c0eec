using Talritix.NTag;
using System;
using System.Diagnostics;
using System.IO;

namespace Talritix.NTag.SimpleCmdClient
{
	/// <summary>
	/// A simple demonstration console command that scans a folder of files and calls
	/// the NTag library to find and display NTag data with in the files.
	/// </summary>
	public sealed class Program
	{
		private static int Main( string[] args )
		{ return new Program( args ).Run( ); }
		
		private string[] args;
		private DirectoryInfo scanFolder;
		private ProcessorManager manager;
		private int totalFileCount;
		private int scanFileCount;
		private int skipFileCount;
		
		public Program( string[] args )
		{ this.args = args; }

		#region Execute

		/// <summary>
		/// Performs the command.
		/// </summary>
		/// <returns>An error code: 0 = success, 1 = help displayed, 2 = scan folder doesn't exist, 3 = scan folder not accessable</returns>
		public int Run( )
		{
			FileInfo[ ] files;
			ITagProcessor p;
			ParseResults result;
			IMetaFrame[ ] frames;
			int i;
            
			// Help is shown only for a single argument of exactly "/?" or "-?". Any other first
			// argument is taken as the folder, and further arguments are ignored.
			if ( args.Length == 1 && ( args[ 0 ] == "/?" || args[ 0 ] == "-?" ) )
			{
				ShowHelp( );
				return 1;
			}
			else
			{
				// Get scan folder
				if ( args.Length == 0 )
				{ scanFolder = new DirectoryInfo( Environment.CurrentDirectory ); }
				else
				{
					try
					{
						scanFolder = new DirectoryInfo( args[ 0 ] );
						// The constructor throws on an invalid path, which returns 3. A valid path
						// that doesn't exist returns 2.
						if ( !scanFolder.Exists ) { Info( "Folder '{0}' does not exist", args[ 0 ] ); return 2; }
					}
					catch ( Exception exc )
					{
						Info( "Folder '{0}' is inaccessible or an invalid name\n{1}: {2}",
							args[ 0 ], exc.GetType( ).Name, exc.Message );
						return 3;
					 }
				}

				// Start process manager
				this.manager = new ProcessorManager( );
				manager.Startup( );

				// Run against each file in the scan folder
				Info( "Scanning folder: {0}", scanFolder.FullName );
				// Only files directly in the folder are scanned, not subfolders.
				try { files = scanFolder.GetFiles( ); }
				catch ( Exception exc ) { Info( "Folder '{0}' is inaccessible or an invalid name\n{1}: {2}", scanFolder.FullName, exc.GetType( ).Name, exc.Message ); manager.Shutdown( ); return 3; }
				foreach ( FileInfo file in files )
				{
					totalFileCount++;

					// Process the file
					p = manager.GetProcessorForFile( file.FullName );
					// Files without a processor count toward the total but not the scanned count.
					if ( p == null ) { skipFileCount++; continue; }
					result = p.OpenParse( file.FullName );
					frames = result.Tag.Frames.GetFrames( );
					scanFileCount++;

					// Show file contents
					FileSeparate( file.Name );
					for ( i = 0; i < result.Tag.Frames.Count; i++ )
					{ Info( "  {0,2} {1}", i + 1, result.Tag.Frames[ i ] ); }
					p.Close( );
				}

				// Close process manager
				manager.Shutdown( );

				// Display messages if appropriate
				if ( totalFileCount == 0 )
				{ Info( "No files were found" ); }
				else if ( scanFileCount == 0 )
				{ Info( "No files in the {0} found were recognised as tagging files", totalFileCount ); }

				return 0;
			}
		}
		
		#endregion

		/// <summary>
		/// Sends a file name section separator using full width.
		/// </summary>
		/// <param name="name">The name to display with in the file separator.</param>
		private void FileSeparate( string name )
		{
			string line = new string( '─', 80 ); 
			// 76 is the 80-column width less the four characters of "< " and " >". A 10-character
			// name gives p = 33, so the label sits near the middle.
			int p = ( 76 - name.Length ) / 2;
			// The inserted label makes the line longer than 80, so it is cut back to 80. Names of
			// 75 or more characters give p <= 0 and are printed without the rule.
			if ( p > 0 ) { line = line.Insert( p, "< " + name + " >" ); Info( "{0}", line.Substring( 0, 80 ) ); }
			else { Info( "{0}", name ); }
		}

		/// <summary>
		/// Displays CLI help on the command
		/// </summary>
		private void ShowHelp( )
		{
			string[ ] help = {
				"DESCRIPTION",
				"  A simple demonstration console command that scans a folder of files and calls",
				"  the NTag library to find and display tag data with in the files.",
			"SYNTAX",
			"  cmdclient [ folder ]",
			"ARGUMENTS",
			"  folder .......... The folder to scan for tagged files. The current folder is",
			"                    scanned if no argument is supplied.",
			 };
			// Each help line is passed as a format string with no arguments, so it must not
			// contain braces.
			foreach ( var item in help ) { Info( item ); }
		}

		/// <summary>
		/// Displays an info message.
		/// </summary>
		/// <param name="format">A string with embedded nuggets to fill with data.</param>
		/// <param name="args">Zero or more objects to embed in the string</param>
		private void Info( string format, params object[ ] args ) { Console.WriteLine( format, args ); }
	}
}
