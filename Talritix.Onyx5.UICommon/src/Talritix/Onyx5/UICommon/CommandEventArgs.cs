/*
 * Event data holding one settable command name, with a matching handler delegate; the
 * parameterless constructor leaves the name null.
 */
using System;

namespace Talritix.Onyx5.UICommon
{
	public delegate void CommandEventHandler(object sender, CommandEventArgs e);

	[Serializable]
	public class CommandEventArgs : EventArgs
	{
		public CommandEventArgs():base() {}
		public CommandEventArgs(string commandName):base() {this.commandName = commandName;}

		private string commandName;
		public string CommandName { get {return commandName;} set{commandName = value;} }
	}
}
