using System;
using System.Drawing;
using System.Text;

namespace Talritix.NTag
{
	/// <summary>
	/// Base of the tag processors. Processors sort by Priority, lowest first, so the
	/// ProcessorManager asks the preferred processor first. Everything after ShutdownProcessor has
	/// a default for a processor that claims no files.
	/// </summary>
	public abstract class ProcessorBase : ITagProcessor, IComparable
	{
		public abstract string Name { get; }
		public abstract string Description { get; }
		public abstract int Priority { get; }
		public abstract void StartupProcessor();
		public abstract void ShutdownProcessor();

		/// <summary>By default a processor knows no file.</summary>
		public virtual bool IsFileNameFamiliar(string fileName)
		{
			return false;
		}

		public virtual ParseResults OpenParse(string fileName)
		{
			return OpenParse(fileName, false);
		}

		public virtual ParseResults OpenParse(string fileName, bool update)
		{
			return OpenParse(fileName, update, false, false);
		}

		public virtual ParseResults OpenParse(string fileName, bool update, bool logParsing, bool logUpdate)
		{
			throw new NotSupportedException(string.Format("{0} does not parse files", Name));
		}

		public virtual bool IsOpen
		{
			get { return false; }
		}

		public virtual void Close()
		{
		}

		public virtual bool UpdateCopyRequired(ParseResults results)
		{
			throw new NotSupportedException(string.Format("{0} does not update files", Name));
		}

		public virtual bool Update(ParseResults results)
		{
			throw new NotSupportedException(string.Format("{0} does not update files", Name));
		}

		public virtual byte[] GetTagBuffer(int major, int minor)
		{
			throw new NotSupportedException(string.Format("{0} has no tag buffer", Name));
		}

		public virtual byte[] GetAudioBuffer(int dataSliceIndex, int offset, int length)
		{
			throw new NotSupportedException(string.Format("{0} has no audio buffer", Name));
		}

		/// <summary>By default a processor has no options.</summary>
		public virtual IProcessorOptions Options
		{
			get { return null; }
		}

		/// <summary>
		/// Orders processors by ascending Priority.
		/// </summary>
		public int CompareTo(object obj)
		{
			ITagProcessor other = obj as ITagProcessor;
			if (other == null) return 1;
			return Priority.CompareTo(other.Priority);
		}

		public override string ToString()
		{
			return string.Format("{0}[{1},{2}]", GetType().Name, Name, Priority);
		}
	}

	/// <summary>
	/// What a processor found in a file: the tag, the file map and the options in use.
	/// </summary>
	public class ParseResults
	{
		private ITag tag;
		private FileMap map;
		private string processorName;
		private IProcessorOptions options;
		private Bitmap picture;

		public ParseResults()
		{
			map = new FileMap();
		}

		public ITag Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		public FileMap Map
		{
			get { return map; }
		}

		public string ProcessorName
		{
			get { return processorName; }
			set { processorName = value; }
		}

		public IProcessorOptions Options
		{
			get { return options; }
			set { options = value; }
		}

		/// <summary>A small picture standing for the processor that made these results.</summary>
		public Bitmap Picture
		{
			get { return picture; }
			set { picture = value; }
		}

		public string Print()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("{0}\n  processor: {1}\n  options: {2}", GetType().Name,
				processorName == null ? "(null)" : processorName,
				options == null ? "(null)" : options.ToString());
			sb.AppendFormat("\n{0}", map.Print());
			sb.AppendFormat("\n{0}", tag == null ? "(no tag)" : tag.Print());
			return sb.ToString();
		}
	}

	/// <summary>
	/// The kind of a file map slice: tag bytes or other (audio) data.
	/// </summary>
	public enum SliceType
	{
		Tag,
		Data
	}

	/// <summary>
	/// One region of a file. Slices sort by offset and compare equal by value.
	/// </summary>
	[Serializable]
	public sealed class FileMapSlice : IComparable<FileMapSlice>
	{
		private readonly int offset;
		private readonly int length;
		private readonly SliceType type;
		private readonly string name;

		public FileMapSlice(int offset, int length, SliceType type, string name)
		{
			this.offset = offset;
			this.length = length;
			this.type = type;
			this.name = name;
		}

		public int Offset { get { return offset; } }
		public int Length { get { return length; } }
		public SliceType Type { get { return type; } }
		public string Name { get { return name; } }

		public int CompareTo(FileMapSlice other)
		{
			if ((object) other == null) return 1;
			int c = offset.CompareTo(other.offset);
			return c != 0 ? c : length.CompareTo(other.length);
		}

		public override bool Equals(object obj)
		{
			FileMapSlice o = obj as FileMapSlice;
			return (object) o != null && o.offset == offset && o.length == length && o.type == type && o.name == name;
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}

		public static bool operator ==(FileMapSlice a, FileMapSlice b)
		{
			if ((object) a == null) return (object) b == null;
			return a.Equals(b);
		}

		public static bool operator !=(FileMapSlice a, FileMapSlice b)
		{
			return !(a == b);
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}[{1},{2},{3}]", name, type, offset, length);
		}
	}
}
