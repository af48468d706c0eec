using System;

namespace Talritix.Onyx5.Export
{
	/// <summary>
	/// Attribute to be used for ViewerControl classes.  It provides 
	/// the name and description of the ViewerControl.
	/// </summary>
	[AttributeUsage(
		AttributeTargets.Class, AllowMultiple=false)]
	public sealed class ViewerControlAttribute : Attribute
	{
		private string viewerName;
		private string description;

		/// <summary>
		/// Name is set only here and has no setter. Description stays null unless given as a named
		/// argument; AllowMultiple=false allows one label per class.
		/// </summary>
		public ViewerControlAttribute(string viewerName)
		{
			this.viewerName = viewerName;
		}

		/// <summary>
		/// Gets the name of the ViewerControl.
		/// </summary>
		public string Name
		{
			get { return viewerName; }
		}

		/// <summary>
		/// Gets or sets the description of the ViewerControl.
		/// </summary>
		public string Description
		{
			get { return description; }
			set { description = value; }
		}
	}
}
