using System;

namespace Talritix.Onyx5.Export
{
	/// <summary>
	/// Attribute to be used for tool plug-in classes.  It provides the name,
	/// description and Tools menu text of the tool.
	/// </summary>
	[AttributeUsage(
		AttributeTargets.Class, AllowMultiple=false)]
	public sealed class ToolPluginAttribute : Attribute
	{
		private string name;
		private string description;
		private string menuText;

		public ToolPluginAttribute(string name, string description, string menuText)
		{
			this.name = name;
			this.description = description;
			this.menuText = menuText;
		}

		/// <summary>
		/// Gets the name of the tool.
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Gets the description of the tool.
		/// </summary>
		public string Description
		{
			get { return description; }
		}

		/// <summary>
		/// Gets the text of the tool's Tools menu item.
		/// </summary>
		public string MenuText
		{
			get { return menuText; }
		}
	}
}
