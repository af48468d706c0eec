using System;

namespace Talritix.Onyx5.Export
{
	/// <summary>
	///  The Scan Result Hierarchy
	/// </summary>
	public abstract class ScanResultBase
	{
		/// <summary>
		///  The name of the folder that was used to produce this scan result.
		/// </summary>
		private string folderName;
		/// <summary>
		/// Gets or sets the  name folder used.
		/// </summary>
		/// <value>The folder name.</value>
		public string FolderName
		{
			get { return folderName; }
			set { folderName = value; }
		}
		/// <summary>
		///  The parameters that were used to scan.
		/// </summary>
		private OpenParameters parameters;
		/// <summary>
		/// Gets or sets the parameters.
		/// </summary>
		/// <value>The parameters.</value>
		public OpenParameters Parameters
		{
			get { return parameters; }
			set { parameters = value; }
		}

		/// <summary>
		///  Counts the (rows) in the open set.
		/// </summary>
		/// <value>The count.</value>
		public abstract int Count { get; }

		public override string ToString()
		{
			// Count is abstract, so each derived result reports its own row count here.
			return String.Format("{0}[{1},{2},{3}]", GetType().Name, Count, FolderName, parameters);
		}
	}
	/// <summary>
	///  ScanResultSet produces single table output.
	/// </summary>
	public sealed class ScanResultSet : ScanResultBase
	{
		private OpenDS scanset;
		public ScanResultSet()
		{
			// A new result holds an empty set, so Count starts at its row count rather than -1.
			scanset = new OpenDS();
		}
		public override string ToString()
		{
			// The base text already starts with the type name, so three rows give
			// "ScanResultSet[ScanResultSet[3,folder,params]]".
			return String.Format("{0}[{1}]", GetType().Name, base.ToString());
		}
		/// <summary>
		/// Gets or sets the scanset.
		/// </summary>
		/// <value>The scanset.</value>
		public OpenDS Scanset
		{
			get { return scanset; }
			set { scanset = value; }
		}
		/// <summary>
		///  Counts the (rows) in the scan set.
		/// </summary>
		/// <value>The count.</value>
		public override int Count
		{
			// -1 means no scan set, which keeps it apart from an empty table giving 0.
			get { return scanset == null ? -1 : scanset.tblOpen.Rows.Count; }
		}
	}
}
