/*
 * Abstract base for tags that keeps a frame set, a list of distinct version numbers and a settable
 * counter. The frame set is created in the constructor and exposed only through a getter; text
 * output and hashing build on it and on the version list.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Talritix.NTag
{
	public abstract class TagBase : ITag
	{

		private IFrameSet frames;
		private int tagCount;

		protected List<Decimal> verlist;

		public TagBase() 
		{
			frames = FrameArray.Create();
			verlist = new List<Decimal>();
		}

		public int TagCount
		{
			get { return tagCount; }
			set { tagCount = value; }
		}

		public void IncrementTagCount() 
		{
			tagCount++;
		}

		public Decimal[] Versions 
		{
			// ToArray returns a copy, so callers cannot change the list through it.
			get { return verlist.ToArray(); }
		}

		/// <summary>
		/// Returns false without adding when the version is already listed.
		/// </summary>
		public bool AddVersion(Decimal version) 
		{
			if (verlist.Contains(version))
				return false;
			verlist.Add(version);
			return true;
		}

		public override string ToString() 
		{
			return frames.ToString();
		}


		public override int GetHashCode() 
		{
			int h = 0;
			// The versions are joined in list order, so the same versions added in a different
			// order can give a different hash.
			h = h ^ NTagUtils.DecimalArrayToString(verlist.ToArray(), ",").GetHashCode();
			h = h ^ frames.GetHashCode();
			return h;
		}

		/// <summary>
		/// Returns a String representation of the TagBase.
		/// </summary>
		/// <returns>String representation of the TagBase.</returns>
		public virtual String Print()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("TagBase\n  versions: {0}\n  frame Count: {1}", 
			 NTagUtils.DecimalArrayToString(verlist.ToArray(), ","), frames.Count);
			sb.AppendFormat("\n{0}", frames.Print());
			return sb.ToString();
		}		

		public IFrameSet Frames 
		{
			get { return frames; }
		}
	}
}
