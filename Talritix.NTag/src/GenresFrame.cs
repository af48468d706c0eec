using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace Talritix.NTag
{
	/// <summary>
	/// GenresFrame is a meta frame used for serializing information the genres
	/// of the audio content of this file represents.
	/// </summary>
	[Serializable]
	[FrameImplementer(FrameID.Genre)]
	public class GenresFrame : MetaFrameBase
	{
		private GenresDataValues activeData;
		private GenresDataValues backupData;

		/// <summary>
		/// Create a new default GenresFrame.
		/// </summary>
		public GenresFrame()
		{
			activeData = new GenresDataValues();
			activeData.Genlist = new List<int>();
			this.ID = FrameID.Genre;
		}

		/// <summary>
		/// An internal reference to the list of numerical genre IDs.
		/// </summary>
		[FrameData(typeof(GenresFrameDataConverter))]
		protected List<int> genlist
		{
			get { return activeData.Genlist; }
		}

		/// <summary>
		/// A refinement of the genres which try to flash out the genres.
		/// </summary>
		[FrameData]
		public string Refinement
		{
			get { return activeData.Refinement; }

			set
			{
				// The value is canonicalised before the comparison, so two inputs that
				// canonicalise to the same string raise no change notification.
				string canon = ToCanonicalString(value);

				if (activeData.Refinement == canon)
					return;

				activeData.Refinement = canon;
				SendPropertyChanged("Refinement");
			}
		}

		/// <summary>
		/// Get the array of known genre types for this object.
		/// </summary>
		public int[] Genres
		{
			// A copy is returned, so changing the array does not change the frame and raises no
			// notification.
			get { return genlist.ToArray(); }
		}

		/// <summary>
		/// Add the specified numeric genre type to this frame.
		/// </summary>
		/// <param name="genre">Primary type of this type.</param>
		/// <returns>True if the new genre as added, else false.</returns>
		public bool AddGenre(int genre)
		{
			if (genlist.Contains(genre))
				return false;

			// Contains is checked first, so the list never holds the same ID twice.
			genlist.Add(genre);
			// The list is kept sorted in ascending order. GetLowestStandardGenre depends on this,
			// because it returns the first standard match it finds.
			genlist.Sort();
			SendPropertyChanged("Genres");

			return true;
		}

		/// <summary>
		/// Add the specified typed genre.
		/// </summary>
		/// <param name="genre">Type of this genre.</param>
		/// <returns>True if the new genre as added, else false.</returns>
		public bool AddGenre(GenreID genre)
		{
			if (genlist.Contains((int)genre))
				return false;

			genlist.Add((int)genre);
			genlist.Sort();
			SendPropertyChanged("Genres");

			return true;
		}

		/// <summary>
		/// Delete the specified genre ID from this type.
		/// </summary>
		/// <param name="genre">ID to delete</param>
		/// <returns>True if the element was deleted, false if the element was
		/// not in the list.</returns>
		public bool DeleteGenre(int genre)
		{
			if (!genlist.Contains(genre))
				return false;

			genlist.Remove(genre);
			// Removing an item cannot break the ordering, so this sort only repeats the invariant.
			genlist.Sort();
			SendPropertyChanged("Genres");

			return true;
		}

		/// <summary>
		/// Delete the specified genre ID from this type.
		/// </summary>
		/// <param name="genre">ID to delete</param>
		/// <returns>True if the element was deleted, false if the element was
		/// not in the list.</returns>
		public bool DeleteGenre(GenreID genre)
		{
			if (!genlist.Contains((int)genre))
				return false;

			genlist.Remove((int)genre);
			genlist.Sort();
			SendPropertyChanged("Genres");

			return true;
		}

		/// <summary>
		/// Get the lowest genre value of a standard genre in this object.
		/// </summary>
		/// <returns>The lowest genre ID of a standard genre, or -3 if one isn't
		/// found.</returns>
		public int GetLowestStandardGenre()
		{
			// The ascending order means the first standard genre found is also the lowest. For
			// example, with [3, 17, 80] where only 17 and 80 are standard, the result is 17.
			foreach (int id in genlist)
			{
				GenreItem item = Talritix.NTag.Genres.FindGenre(id, true);
				if (item != null && item.Standard)
					return id;
			}

			return -3;
		}

		/// <summary>
		/// Delete all the genres from this object.
		/// </summary>
		public void ClearGenres()
		{
			// Only report a change if something has changed.
			if (this.Count > 0) {
				genlist.Clear();
				SendPropertyChanged("Genres");
			}
		}

		/// <summary>
		/// Get the number of genres in this object.
		/// </summary>
		public int Count
		{
			get { return genlist.Count; }
		}

		//
		// Begin Frame Ruleset
		//

		/// <summary>
		/// Handle on BeginEdit by cloning the object.
		/// </summary>
		protected override void OnBeginEdit()
		{
			// A deep clone is needed because Genlist is a reference type, and a shallow copy would
			// let edits change the backup too.
			backupData = activeData.DeepClone<GenresDataValues>();
		}

		/// <summary>
		/// Cancel the edit by restoring properties from the clone.
		/// </summary>
		protected override void OnCancelEdit()
		{
			// The backup becomes the live data. A second cancel without a new BeginEdit would
			// reuse the same instance.
			activeData = backupData;
		}

		/// <summary>
		/// Release the cloned data instance.
		/// </summary>
		protected override void OnEndEdit()
		{
			backupData = null;
		}

		private sealed class GenresDataValues : DataValuesBase
		{
			private string refinement;
			private List<int> genlist;

			/// <summary>
			/// A refinement of the genres which try to flash out the genres.
			/// </summary>
			public string Refinement
			{
				get { return refinement; }
				set { refinement = value; }
			}

			/// <summary>
			/// An internal reference to the list of numerical genre IDs.
			/// </summary>
			public List<int> Genlist
			{
				get { return genlist; }
				set { genlist = value; }
			}
		}
	}

	/// <summary>
	/// DefaultFrameDataConverter is a catch all converter used if a default converter
	/// isn't found for a FrameImplementer.
	/// </summary>
	public class DefaultFrameDataConverter : IFrameDataConverter
	{
		#region IFrameDataConverter Members

		/// <summary>
		/// Gets a hashcode for a specific name and object.  All processors must return
		/// the same hashes for equal objects.
		/// </summary>
		/// <param name="name">Name of this data element.</param>
		/// <param name="data">Data to get the hashcode from</param>
		/// <returns>The hashcode of this data.</returns>
		public int GetDataHash(string name, object data)
		{
			// The name is mixed into the hash, so equal data under different names hashes
			// differently. For example, "Count" with 5 hashes the string "Count5". The hash comes
			// from string.GetHashCode and only holds within one process.
			return (name + GetDataString(name, data, true)).GetHashCode();
		}

		/// <summary>
		/// Get the canonical string for a specific object.  The canonical string
		/// is built so that it can safely be concatenated with other canonical strings
		/// with different data.
		/// </summary>
		/// <param name="name">Name of this data element.</param>
		/// <param name="data">Data to serialize</param>
		/// <param name="fullExpand">Do an expansion of the full item to print, even
		/// if it might not be reasonable to do so.</param>
		/// <returns>The string represenetation of the data.</returns>
		public string GetDataString(string name, object data, bool fullExpand)
		{
			// Short circuit null
			if (data == null)
				return string.Empty;

			Type dataType = data.GetType();

			//
			// Start of Default Frame Rule Set.
			//
			if (dataType == typeof(int) || dataType == typeof(long) || dataType == typeof(decimal)) {
				return data.ToString();
			} else if (dataType == typeof(string)) {
				string useString = (string) data;
				// Only modify long strings.
				if (useString.Length > 256 && !fullExpand)
					return string.Format("<{0}>{1}+",
						useString.Length,
						NTagUtils.EscapeString(useString.Substring(0, 220)));
				else
					return NTagUtils.EscapeString(useString);
			} else if (dataType == typeof(bool)) {
				// A true value prints as the element's name and false prints as empty, so in a
				// concatenation the name appears only when the flag is set.
				return ((bool) data) ? name : string.Empty;
			} else if (dataType == typeof(DateTime)) {
				DateTime theDate = (DateTime) data;

				// MinValue and MaxValue act as "unset" and print as empty, just like null.
				if (theDate == DateTime.MinValue || theDate == DateTime.MaxValue)
					return string.Empty;

				// The fixed invariant format keeps the output independent of culture. For example,
				// 5 March 2004 at 14:07:09 prints as 20040305140709.
				return theDate.ToString("yyyyMMddHHmmss",
					System.Globalization.DateTimeFormatInfo.InvariantInfo);
			} else if (dataType.IsEnum) {
				return data.ToString();
			} else if (dataType == typeof(System.Drawing.Bitmap)) {
				System.Drawing.Bitmap bitm = (System.Drawing.Bitmap) data;

				return string.Format("{0}x{1}:{2}",
					bitm.Width,
					bitm.Height,
					NTagUtils.PrintByteArray(NTagUtils.BitmapToBytes(bitm), 0, -1, 32));
			} else if (dataType.IsArray && dataType.GetElementType() == typeof(byte)) {
				byte[] useData = (byte[]) data;

				// Full expansion gives the whole array as Base64. Otherwise the output goes
				// through PrintByteArray with a width of 64.
				if (fullExpand)
					return Convert.ToBase64String(useData);
				else
					return NTagUtils.PrintByteArray(useData, 0, -1, 64);
			} else {
				// Any type not handled above causes an error rather than a guessed string.
				throw new NTagException(NTagCommon.GetString(
					"DefaultFrameConvertNoSupport", GetType().Name, data.GetType().Name));
			}
			//
			// End of Default Frame Rule Set.
			//
		}

		#endregion
	}
	/// <summary>
	/// TagProcessorAttribute is used to mark types intended to be tag processors.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class TagProcessorAttribute : Attribute
	{
		/// <summary>
		/// Create a new TagProcessorAttribute.
		/// </summary>
		public TagProcessorAttribute()
		{
		}
	}
	/// <summary>
	/// ProcessorOptions is a container for options for class ProcessorManager.
	/// </summary>
	public sealed class ProcessorOptions
	{
		private string pluginFolder = null;

		/// <summary>
		/// Folder to search for plugins in.  If this parameter is not provided,
		/// the ProcessorManager searches the current directory.
		/// </summary>
		public string PluginFolder
		{
			get { return pluginFolder; }
			set { pluginFolder = value; }
		}

		/// <summary>
		/// Create a new default ProcessorOptions.
		/// </summary>
		public ProcessorOptions()
		{
		}
	}
	/// <summary>
	/// ProcessorManager loads and manages the available ITagProcessors.
	/// </summary>
	public class ProcessorManager
	{
		// Instance Fields

		private ITagProcessor[] processors;
		private ProcessorOptions options;

		/// <summary>
		/// Create a new ProcessorManager instance with default options.
		/// </summary>
		public ProcessorManager()
		{
			options = new ProcessorOptions();
			// We specifically don't call StartupProcessor
			// because we want that to be called only when you're
			// prepared to receive an exception.
		}

		/// <summary>
		/// Create a new ProcessorManager instance.
		/// </summary>
		/// <param name="options">Options to use.</param>
		public ProcessorManager(ProcessorOptions options)
			: this()
		{
			// Passing null here leaves options null, and Startup will then fail when it reads
			// PluginFolder.
			this.options = options;
		}

		/// <summary>
		/// Create a debugging string for this class instance.
		/// </summary>
		/// <returns>The debugging string</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("{0}[", GetType().Name);
			sb.AppendFormat("processors[");
			if (processors != null) {
				for (int a = 0; a < processors.Length; a++) {
					if (a > 0)
						sb.Append(",");
					sb.Append(processors[a].ToString());
				}
			}
			sb.Append("]]");
			return sb.ToString();
		}

		/// <summary>
		/// Create a debugging string for this class instance.
		/// </summary>
		/// <returns>The debugging string</returns>
		public string Print()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("{0}", GetType().Name);
			if (processors != null) {
				for (int a = 0; a < processors.Length; a++) {
					sb.AppendFormat("\n    {0}. {1}", a, processors[a].ToString());
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Gets a boolean value indicating if this processor manager object has been
		/// started.
		/// </summary>
		public bool Started
		{
			get { return this.processors != null; }
		}

		/// <summary>
		/// Start up the processor manager.
		/// </summary>
		public void Startup()
		{
			// Startup can run only once per start. Shutdown sets processors back to null, which
			// allows a restart.
			if (processors != null) {
				throw new NTagException(NTagCommon.GetString("LibraryAlreadyStarted"));
			}

			// Bootstrap the list of ITagProcessors.
			FindAndDynamicLoadProcessors();
		}

		/// <summary>
		/// Gracefully shutdown the processor manager.
		/// </summary>
		public void Shutdown()
		{
			if (processors != null) {
				for (int a = 0; a < processors.Length; a++) {
					// Every processor is shut down before the array is cleared. If one throws, the
					// rest are not shut down and processors stays set.
					processors[a].ShutdownProcessor();
				}
				UnloadProcessors();
				processors = null;
			}
		}

		/// <summary>
		/// Get a ITagProcessor for the specified fileName.
		/// </summary>
		/// <param name="fileName">File name</param>
		/// <returns>Reference to the processor.
		/// null if no processor is familiar with the file.</returns>
		/// <exception cref="NTagException">
		/// If the processor manager has not been started.
		/// </exception>
		public ITagProcessor GetProcessorForFile(string fileName)
		{
			StateCheck();

			// Processors are tried in sorted order, and the first one that claims the file wins.
			foreach (ITagProcessor proc in processors) {
				if (proc.IsFileNameFamiliar(fileName)) {
					return proc;
				}
			}

			return null;
		}

		/// <summary>
		/// Get the list of all processors.  This method is mainly used for
		/// testing purposes.
		/// </summary>
		public ITagProcessor[] GetProcessors()
		{
			StateCheck();
			// This returns the internal array itself, so changes to it affect later lookups.
			return processors;
		}

		/// <summary>
		/// Get the specific tag processor for the specified name.
		/// </summary>
		/// <param name="processorName">Name of the processor to get.</param>
		/// <returns>The tag processor that has that name, else null.</returns>
		public ITagProcessor GetProcessor(string processorName)
		{
			StateCheck();

			foreach (ITagProcessor proc in processors) {
				// Names are compared exactly, with case sensitivity and ordinal equality.
				if (proc.Name == processorName) {
					return proc;
				}
			}

			return null;
		}

		/// <summary>
		/// Options currently in effect for this processor manager.
		/// </summary>
		public ProcessorOptions Options
		{
			get { return options; }
		}

		//------------------------------------------------------
		//
		//  Private Methods
		//
		//------------------------------------------------------
		#region Private Methods

		private void FindAndDynamicLoadProcessors()
		{
			List<ITagProcessor> procs = new List<ITagProcessor>();

			DirectoryInfo procPath = new DirectoryInfo(
				string.IsNullOrEmpty(options.PluginFolder)
				? "."
				: options.PluginFolder);

			// With no PluginFolder set, the search runs in the process's current working
			// directory, which is not always the folder the application lives in.
			FileInfo[] dlls = procPath.GetFiles("Talritix.*.dll");
			for (int a = 0; a < dlls.Length; a++) {
				int typesFound = 0;
				try {
					// The search pattern only returns names that start with "Talritix.", so this
					// name never matches and the check never skips anything.
					if (dlls[a].Name == "fmodex.dll")
						continue;
					// Catches here cover one assembly each. An IO, image, type load or security
					// failure skips only this file and moves on to the next one.
					Assembly assembly = Assembly.LoadFrom(dlls[a].FullName);
					Type[] types = assembly.GetTypes();
					for (int t = 0; t < types.Length; t++) {
						// If this type is decorated with TagProcessor attribute, it's a supported type.
						TagProcessorAttribute[] attrs =
							(TagProcessorAttribute[]) (types[t]).GetCustomAttributes(typeof(TagProcessorAttribute), false);
						// Don't do any test for the exact flavor of the attributed type, its just a marker attribute.
						if (attrs.Length == 1) {
							typesFound++;
							// Create an instance of the processor.
							try {
								// Only TypeLoadException is caught around creation and startup.
								// Any other exception from the constructor or StartupProcessor
								// leaves this method once the processors already started are shut
								// down, and processors stays null, so the manager still reports
								// itself as not started.
								ITagProcessor proc = (ITagProcessor) Activator.CreateInstance(types[t]);

								TagLogger.Trace(this, "Loaded processor {0} from {1}", types[t].Name, dlls[a].FullName);

								// Start up the processor.
								proc.StartupProcessor();

								procs.Add(proc);
							} catch (TypeLoadException exc) {
								TagLogger.Error(this, exc, NTagCommon.GetString(
									"ProcessorCreateFail"), types[t].Name);
							}
						}
					}
				} catch (System.IO.IOException exc) {
					TagLogger.Error(this, exc, NTagCommon.GetString(
						"ProcessorLoadFailIO"), dlls[a].FullName);
				} catch (BadImageFormatException img) {
					TagLogger.Error(this, img,
						NTagCommon.GetString("ProcessorLoadFailImage", dlls[a].FullName));
				} catch (TypeLoadException tl) {
					TagLogger.Error(this, tl,
						NTagCommon.GetString("ProcessorTypeLoadFail", dlls[a].FullName));
				} catch (ReflectionTypeLoadException rtl) {
					TagLogger.Error(this, rtl,
						NTagCommon.GetString("ProcessorTypeLoadFail", dlls[a].FullName));
				} catch (System.Security.SecurityException sec) {
					TagLogger.Error(this, sec,
						NTagCommon.GetString("ProcessorLoadFailSecurity", dlls[a].FullName));
				} catch (Exception) {
					foreach (ITagProcessor started in procs) started.ShutdownProcessor();
					throw;
				}
			}

			// Only a run that ends with no processors at all throws. Assemblies or types that
			// failed to load were logged and skipped, so a partial set still counts as a
			// successful start.
			if (procs.Count == 0) {
				throw new NTagException(NTagCommon.GetString("NoProcessorsFound"));
			}

			// Put ITagProcessors in best of order.
			processors = procs.ToArray();
			// Processors are sorted by their own comparison, so the first one whose
			// IsFileNameFamiliar returns true in GetProcessorForFile is the one the sort ranks
			// first.
			Array.Sort(processors);
		}

		private void UnloadProcessors()
		{
			// Since Assembly objects aren't disposable, we'll hope the .NET framework
			// releases these references
		}

		private void StateCheck()
		{
			// A null processors array is the single "not started" state that Started and every
			// lookup rely on.
			if (processors == null) {
				throw new NTagException(NTagCommon.GetString("LibraryNotStarted"));
			}
		}
		#endregion
	}
	/// <summary>
	/// A container frame for specific timing events.
	/// </summary>
	[Serializable]
	[FrameImplementer(FrameID.Year)]
	[FrameImplementer(FrameID.RecordingTime)]
	[FrameImplementer(FrameID.ReleaseOriginalTime)]
	[FrameImplementer(FrameID.EncodingTime)]
	[FrameImplementer(FrameID.TaggingTime)]
	[FrameImplementer(FrameID.ReleaseTime)]
	public class TimeFrame : MetaFrameBase
	{
		private TimeframeDataValues activeData;
		private TimeframeDataValues backupData;

		/// <summary>
		/// Create a new TimeFrame.
		/// </summary>
		public TimeFrame()
		{
			activeData = new TimeframeDataValues();
		}

		/// <summary>
		/// Timestamp of this recording, in UTC time.
		/// </summary>
		[FrameData]
		public DateTime Timestamp
		{
			get { return activeData.Timestamp; }
			set
			{
				if (activeData.Timestamp == value)
					return;

				activeData.Timestamp = value;
				SendPropertyChanged("Timestamp");
			}
		}

		/// <summary>
		/// This function attempts to lookup how meaningfull a released year
		/// timestamp is.
		/// </summary>
		/// <param name="s">String to convert.</param>
		/// <returns>-1 if not reasonable, 0 if it's blank, else the year number.</returns>
		public static int MakeReasonableYear(string s)
		{
			if (string.IsNullOrEmpty(s))
				return 0;

			// Only exactly four ASCII digits pass, so values like "99" or "2004-01" give -1.
			if (!Regex.Match(s, "^[0-9][0-9][0-9][0-9]$").Success)
				return -1;

			int year = int.Parse(s, System.Globalization.NumberFormatInfo.InvariantInfo);

			// We allow "2 years" in the future :)
			if (year < 1900 || year > DateTime.Now.Date.AddYears(2).Year)
				return -1;

			return year;
		}

		//
		// Begin Frame Ruleset
		//

		/// <summary>
		/// Handle on BeginEdit by cloning the object.
		/// </summary>
		protected override void OnBeginEdit()
		{
			// The clone is taken so that a cancel can bring back the timestamp as it was before
			// the edit.
			backupData = activeData.DeepClone<TimeframeDataValues>();
		}

		/// <summary>
		/// Cancel the edit by restoring properties from the clone.
		/// </summary>
		protected override void OnCancelEdit()
		{
			activeData = backupData;
		}

		/// <summary>
		/// Release the cloned data instance.
		/// </summary>
		protected override void OnEndEdit()
		{
			backupData = null;
		}

		private sealed class TimeframeDataValues : DataValuesBase
		{
			private DateTime timestamp;

			/// <summary>
			/// Timestamp of this recording, in UTC time.
			/// </summary>
			public DateTime Timestamp
			{
				get { return timestamp; }
				set { timestamp = value; }
			}
		}
	}
}
