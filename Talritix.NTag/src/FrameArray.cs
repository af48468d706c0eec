using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Talritix.NTag
{
	/// <summary>
	/// The IFrameSet of a tag: an ordered list of frames.
	/// </summary>
	[Serializable]
	public sealed class FrameArray : IFrameSet
	{
		private List<IMetaFrame> frames = new List<IMetaFrame>();

		private FrameArray()
		{
		}

		/// <summary>
		/// Create a new, empty frame set.
		/// </summary>
		public static IFrameSet Create()
		{
			return new FrameArray();
		}

		public int Count
		{
			get { return frames.Count; }
		}

		public IMetaFrame this[int index]
		{
			get { return frames[index]; }
		}

		public void Add(IMetaFrame frame)
		{
			if (frame == null) throw new ArgumentNullException("frame");
			frames.Add(frame);
		}

		public bool Remove(IMetaFrame frame)
		{
			return frames.Remove(frame);
		}

		public void Clear()
		{
			frames.Clear();
		}

		/// <summary>
		/// Sorts by FrameID; frames with the same ID keep their order, so the write order is the
		/// same on every save.
		/// </summary>
		public void Sort()
		{
			frames = frames.OrderBy(f => (int) f.ID).ToList();
		}

		public IMetaFrame[] GetFrames()
		{
			return frames.ToArray();
		}

		public IMetaFrame[] GetFramesByID(FrameID id)
		{
			return frames.FindAll(f => f.ID == id).ToArray();
		}

		public T[] GetFramesByType<T>()
		{
			return frames.OfType<T>().ToArray();
		}

		public IMetaFrame GetFirstFrameByID(FrameID id)
		{
			return frames.Find(f => f.ID == id);
		}

		public T GetFirstFrameByID<T>(FrameID id)
		{
			foreach (IMetaFrame f in frames) {
				if (f.ID == id && f is T) return (T) f;
			}
			return default(T);
		}

		public TextFrame GetFirstTextFrame(FrameID id)
		{
			return GetFirstFrameByID<TextFrame>(id);
		}

		public int GetFrameIDCount(FrameID id)
		{
			return frames.Count(f => f.ID == id);
		}

		/// <summary>
		/// Built from the frames' own content hashes in order, so it changes when any frame's data
		/// changes, a frame is added or removed, or the order changes.
		/// </summary>
		public override int GetHashCode()
		{
			int h = frames.Count;
			foreach (IMetaFrame f in frames) {
				h = unchecked(h * 31 + f.GetHashCode());
			}
			return h;
		}

		public override string ToString()
		{
			return string.Format("{0}[{1}]", GetType().Name, frames.Count);
		}

		public string Print()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("{0} count: {1}", GetType().Name, frames.Count);
			for (int i = 0; i < frames.Count; i++) {
				MetaFrameBase mf = frames[i] as MetaFrameBase;
				sb.AppendFormat("\n  {0}. {1}", i, mf != null ? mf.Print() : frames[i].ToString());
			}
			return sb.ToString();
		}
	}

	/// <summary>
	/// Creates frames for frame IDs.
	/// </summary>
	public static class Frames
	{
		private static Dictionary<FrameID, Type> implementers;

		/// <summary>
		/// Create a new frame of the class that carries [FrameImplementer(id)], with its ID set to
		/// <paramref name="id"/>.
		/// </summary>
		/// <exception cref="NTagException">No frame class implements the ID.</exception>
		public static IMetaFrame CreateFrameForID(FrameID id)
		{
			Type t;
			if (!GetImplementers().TryGetValue(id, out t)) {
				throw new NTagException(NTagCommon.GetString("NoFrameImplementer", id));
			}
			IMetaFrame frame = (IMetaFrame) Activator.CreateInstance(t);
			frame.ID = id;
			return frame;
		}

		private static Dictionary<FrameID, Type> GetImplementers()
		{
			lock (typeof(Frames)) {
				if (implementers == null) {
					Dictionary<FrameID, Type> d = new Dictionary<FrameID, Type>();
					foreach (Type t in typeof(Frames).Assembly.GetTypes()) {
						if (t.IsAbstract || !typeof(IMetaFrame).IsAssignableFrom(t)) continue;
						foreach (FrameImplementerAttribute a in t.GetCustomAttributes(typeof(FrameImplementerAttribute), false)) {
							d[a.ID] = t;
						}
					}
					implementers = d;
				}
				return implementers;
			}
		}
	}
}
