/*
 * Resource manager for one base name and assembly that adds typed icon and bitmap lookups and
 * formatted string lookups. Sized icon getters load the stored icon, then copy it at a
 * ToolButtonSize edge length; bitmap getters convert that copy.
 */
using System.Reflection;
using System.Resources;
using System.Drawing;

namespace Talritix.Onyx5.UICommon
{
	/// <summary>
	/// Each value doubles as a pixel edge length, cast to int by the sized getters.
	/// </summary>
	public enum ToolButtonSize {Small=16, Medium=32, Large=48};

	public class ResxManager : ResourceManager
	{
		public ResxManager(string baseName, Assembly assembly)
			: base(baseName, assembly)
		{
		}

		public Icon GetIcon(string name)
		{
			// A missing name yields null; a stored object that is not an Icon makes the cast
			// throw.
			return (Icon)GetObject(name);
		}

		public Icon GetIconSmall(string name)
		{
			return InnerGetIcon(name, (int)ToolButtonSize.Small);
		}

		public Icon GetIconMedium(string name)
		{
			return InnerGetIcon(name, (int)ToolButtonSize.Medium);
		}

		public Icon GetIconLarge(string name)
		{
			return InnerGetIcon(name, (int)ToolButtonSize.Large);
		}

		public Bitmap GetIconBitmapSmall(string name)
		{
			// The using block disposes only the sized icon copy; the returned bitmap is new and
			// belongs to the caller.
			using (Icon ico = InnerGetIcon(name, (int)ToolButtonSize.Small))
				return ico == null ? null : ico.ToBitmap();
		}

		public Bitmap GetIconBitmapMedium(string name)
		{
			using (Icon ico = InnerGetIcon(name, (int)ToolButtonSize.Medium))
				return ico == null ? null : ico.ToBitmap();
		}

		public Bitmap GetIconBitmapLarge(string name)
		{
			using (Icon ico = InnerGetIcon(name, (int)ToolButtonSize.Large))
				return ico == null ? null : ico.ToBitmap();
		}

		public Bitmap GetBitmap(string name)
		{
			return (Bitmap)GetObject(name);
		}

		public override string GetString(string name)
		{ 
			return base.GetString(name);
		}

		// Lookup a name and return a string containing the name and associated text.
		public string GetKeyString(string name)
		{
			string txt = base.GetString(name);
			if(txt == null) return null;
			else return string.Format("{0} {1}", name, txt);
		}

		// Lookup a name and do a string substitution on its associated text using the argument list.
		public string GetString(string name, params object[] args)
		{
			string txt = base.GetString(name);
			if(txt == null)
			{
				return null;
			}
			// With no arguments the text comes back unformatted, so braces in it are never parsed
			// as placeholders.
			if(args == null || args.Length == 0) return txt;
			else return string.Format(txt, args);
		}

		private Icon InnerGetIcon(string name, int size)
		{
			Icon ico = GetIcon(name);
			// Width and height both take the size, so a 32 request asks for the closest 32 by 32
			// image.
			if(ico == null) return null; else return new Icon(ico, size, size);
		}

	}
}
