/*
 * Media turns a fixed text table into MediaPrimary objects, each holding its MediaSecondary
 * refinements, once, when the Media class is first used. FindPrimary and
 * MediaPrimary.FindSecondary look names up ignoring case and return null on no match. GetListSet
 * flattens the same objects into a PickDS pick list: a "none" row first, then each primary
 * followed by its refinements, numbered from 0 in that order. PickDS is a hand-built typed DataSet
 * whose table overrides row creation so that every row it makes is a tblPickRow with typed
 * accessors.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Talritix.NTag
{
	/// <summary>
	/// A media type refinement, e.g. "DD" (DDD) under "CD".
	/// </summary>
	public class MediaSecondary
	{
		private string name;
		private string description;

		public MediaSecondary(string name, string description)
		{
			this.name = name;
			this.description = description;
		}

		public string Name { get { return name; } }
		public string Description { get { return description; } }
	}

	/// <summary>
	/// A media type, e.g. "CD" (Compact Disc), with its refinements.
	/// </summary>
	public class MediaPrimary
	{
		private string name;
		private string description;
		/// <summary>
		/// Kept as the array passed in, so Secondaries hands callers that same array. FindSecondary
		/// loops over it, so it must not be null; BuildPrimaries always passes one, empty for
		/// entries like "LD|Laserdisc".
		/// </summary>
		private MediaSecondary[] secondaries;

		public MediaPrimary(string name, string description, MediaSecondary[] secondaries)
		{
			this.name = name;
			this.description = description;
			this.secondaries = secondaries;
		}

		public string Name { get { return name; } }
		public string Description { get { return description; } }
		public MediaSecondary[] Secondaries { get { return secondaries; } }

		/// <summary>The refinement of this name (case ignored), or null.</summary>
		public MediaSecondary FindSecondary(string name)
		{
			// Linear scan in table order; the first match wins.
			foreach (MediaSecondary sec in secondaries)
				if (string.Equals(sec.Name, name, StringComparison.OrdinalIgnoreCase))
					return sec;
			return null;
		}
	}

	/// <summary>
	/// The ID3v2 TMED media types: "primary|description|secondary:description|...".
	/// </summary>
	public static class Media
	{
		/// <summary>
		/// Fields are split on '|', so no name or description may contain one. Each field after the
		/// second must hold a colon, or Substring gets -1 and the type initializer throws.
		/// </summary>
		private static readonly string[] Table = {
			"DIG|Other digital media|A:Analog transfer from media",
			"ANA|Other analog media|WAC:Wax cylinder|8CA:8-track tape cassette",
			"CD|Compact Disc|A:Analog transfer from media|DD:DDD|AD:ADD|AA:AAD",
			"LD|Laserdisc",
			"TT|Turntable records|33:33.33 rpm|45:45 rpm|71:71.29 rpm|76:76.59 rpm|78:78.26 rpm|80:80 rpm",
			"MD|MiniDisc|A:Analog transfer from media",
			"DAT|DAT|A:Analog transfer from media|1:standard, 48 kHz/16 bits, linear|2:mode 2, 32 kHz/16 bits, linear"
				+ "|3:mode 3, 32 kHz/12 bits, non-linear, low speed|4:mode 4, 32 kHz/12 bits, 4 channels"
				+ "|5:mode 5, 44.1 kHz/16 bits, linear|6:mode 6, 44.1 kHz/16 bits, 'wide track' play",
			"DCC|DCC|A:Analog transfer from media",
			"DVD|DVD|A:Analog transfer from media",
			"TV|Television|PAL:PAL|NTSC:NTSC|SECAM:SECAM",
			"VID|Video|PAL:PAL|NTSC:NTSC|SECAM:SECAM|VHS:VHS|SVHS:S-VHS|BETA:BETAMAX",
			"RAD|Radio|FM:FM|AM:AM|LW:LW|MW:MW",
			"TEL|Telephone|I:ISDN",
			"MC|MC (normal cassette)|4:4.75 cm/s (normal speed for a two sided cassette)|9:9.5 cm/s"
				+ "|I:Type I cassette (ferric/normal)|II:Type II cassette (chrome)|III:Type III cassette (ferric chrome)|IV:Type IV cassette (metal)",
			"REE|Reel|9:9.5 cm/s|19:19 cm/s|38:38 cm/s|76:76 cm/s"
				+ "|I:Type I cassette (ferric/normal)|II:Type II cassette (chrome)|III:Type III cassette (ferric chrome)|IV:Type IV cassette (metal)",
		};

		/// <summary>
		/// Static initializers run in text order, so this must stay below Table, or BuildPrimaries
		/// would find Table still null.
		/// </summary>
		private static readonly MediaPrimary[] Primaries = BuildPrimaries();

		private static MediaPrimary[] BuildPrimaries()
		{
			List<MediaPrimary> list = new List<MediaPrimary>();
			foreach (string line in Table) {
				string[] parts = line.Split('|');
				List<MediaSecondary> secs = new List<MediaSecondary>();
				// Starts at 2 to skip the name and description. "CD|Compact
				// Disc|A:...|DD:DDD|AD:ADD|AA:AAD" splits into 6 parts, giving 4 refinements.
				for (int i = 2; i < parts.Length; i++) {
					// Only the first colon splits, so later colons stay in the description. For
					// "DD:DDD", colon is 2, giving "DD" and "DDD".
					int colon = parts[i].IndexOf(':');
					secs.Add(new MediaSecondary(parts[i].Substring(0, colon), parts[i].Substring(colon + 1)));
				}
				list.Add(new MediaPrimary(parts[0], parts[1], secs.ToArray()));
			}
			return list.ToArray();
		}

		/// <summary>The media type of this name (case ignored), or null.</summary>
		public static MediaPrimary FindPrimary(string name)
		{
			foreach (MediaPrimary prim in Primaries)
				if (string.Equals(prim.Name, name, StringComparison.OrdinalIgnoreCase))
					return prim;
			return null;
		}

		/// <summary>
		/// A pick list: first the "none" row, then each media type and its refinements. PickName is
		/// the standard name ("CD" or "CD/DD"), PickDescription the text to show.
		/// </summary>
		public static PickDS GetListSet(string noneName, string noneDescription)
		{
			PickDS ds = new PickDS();
			// id is taken and then incremented for each row: none=0, DIG=1, DIG/A=2, ANA=3,
			// ANA/WAC=4, and so on.
			int id = 0;
			ds.tblPick.AddtblPickRow(id++, noneName, noneDescription);
			foreach (MediaPrimary prim in Primaries) {
				ds.tblPick.AddtblPickRow(id++, prim.Name, prim.Description);
				foreach (MediaSecondary sec in prim.Secondaries)
					ds.tblPick.AddtblPickRow(id++, prim.Name + "/" + sec.Name, prim.Description + ": " + sec.Description);
			}
			return ds;
		}
	}

	/// <summary>
	/// Typed DataSet of a pick list: table tblPick with PickID, PickName and PickDescription.
	/// </summary>
	[Serializable]
	[System.ComponentModel.DesignerCategory("code")]
	public class PickDS : DataSet
	{
		private tblPickDataTable tabletblPick;

		public PickDS()
		{
			DataSetName = "PickDS";
			tabletblPick = new tblPickDataTable();
			Tables.Add(tabletblPick);
		}

		public tblPickDataTable tblPick
		{
			get { return tabletblPick; }
		}

		public class tblPickDataTable : DataTable
		{
			/// <summary>
			/// The table name "tblPick" is also the DataSet's table key and the element name in its
			/// XML.
			/// </summary>
			public tblPickDataTable() : base("tblPick")
			{
				Columns.Add("PickID", typeof(int));
				Columns.Add("PickName", typeof(string));
				Columns.Add("PickDescription", typeof(string));
			}

			public int Count
			{
				get { return Rows.Count; }
			}

			public tblPickRow this[int index]
			{
				get { return (tblPickRow)Rows[index]; }
			}

			public tblPickRow NewtblPickRow()
			{
				// NewRow builds through the NewRowFromBuilder override below, so this cast holds.
				return (tblPickRow)NewRow();
			}

			public void AddtblPickRow(tblPickRow row)
			{
				Rows.Add(row);
			}

			public tblPickRow AddtblPickRow(int pickID, string pickName, string pickDescription)
			{
				// The values are set before Rows.Add, so the row joins the table already filled.
				tblPickRow row = NewtblPickRow();
				row.PickID = pickID;
				row.PickName = pickName;
				row.PickDescription = pickDescription;
				Rows.Add(row);
				return row;
			}

			/// <summary>
			/// CreateInstance and GetRowType keep table copies and clones typed as tblPickDataTable
			/// and tblPickRow.
			/// </summary>
			protected override DataTable CreateInstance()
			{
				return new tblPickDataTable();
			}

			protected override Type GetRowType()
			{
				return typeof(tblPickRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new tblPickRow(builder);
			}
		}

		public class tblPickRow : DataRow
		{
			internal tblPickRow(DataRowBuilder builder) : base(builder)
			{
			}

			public int PickID
			{
				// PickID is cast directly, so reading it while the cell holds DBNull throws,
				// whereas the "as string" reads below return null instead.
				get { return (int)this["PickID"]; }
				set { this["PickID"] = value; }
			}

			public string PickName
			{
				get { return this["PickName"] as string; }
				set { this["PickName"] = value; }
			}

			public string PickDescription
			{
				get { return this["PickDescription"] as string; }
				set { this["PickDescription"] = value; }
			}
		}
	}
}
