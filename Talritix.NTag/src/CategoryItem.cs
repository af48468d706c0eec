/*
 * Holds one category's ID, name, description and show-open flag, all set once by the internal
 * constructor and exposed only through getters, so an instance never changes after creation.
 */
namespace Talritix.NTag
{
	internal sealed class CategoryItem
	{
		public int CategoryID
		{
			get
			{
				return categoryID;
			}
		}

		private int categoryID = -1;

		public string Name
		{
			get
			{
				return name;
			}
		}

		private string name;

		public string Description
		{
			get
			{
				return description;
			}
		}

		private string description;

		public bool ShowOpen
		{
			get
			{
				return showOpen;
			}
		}

		private bool showOpen;


		/// <summary>
		/// Stores each argument as given, with no null or range checks, so a null name or
		/// description passes straight through to callers.
		/// </summary>
		internal CategoryItem(int categoryID, string name, string description, bool showOpen)
		{
			this.categoryID = categoryID;
			this.name = name;
			this.description = description;
			this.showOpen = showOpen;
		}
	}
}	
