using System;
using System.Collections.Generic;
using System.Data;

namespace Talritix.NTag
{
	/// <summary>
	/// ID3v1 genre numbers (with the Winamp extensions, 80 and up) and the two ID3v2 markers.
	/// The names are the genre names written as identifiers, so a genre word in a tag
	/// ("Fusion") parses with Enum.Parse. -3 is used by the callers for "no genre".
	/// </summary>
	public enum GenreID
	{
		/// <summary>ID3v2 "(RX)": remix.</summary>
		RX = -1,
		/// <summary>ID3v2 "(CR)": cover.</summary>
		CR = -2,
		Blues = 0, Classic_Rock, Country, Dance, Disco, Funk, Grunge, Hip_Hop, Jazz, Metal, New_Age, Oldies, Other,
		Pop, R_B, Rap, Reggae, Rock, Techno, Industrial, Alternative, Ska, Death_Metal, Pranks, Soundtrack,
		Euro_Techno, Ambient, Trip_Hop, Vocal, Jazz_Funk, Fusion, Trance, Classical, Instrumental, Acid, House,
		Game, Sound_Clip, Gospel, Noise, AlternRock, Bass, Soul, Punk, Space, Meditative, Instrumental_Pop,
		Instrumental_Rock, Ethnic, Gothic, Darkwave, Techno_Industrial, Electronic, Pop_Folk, Eurodance, Dream,
		Southern_Rock, Comedy, Cult, Gangsta, Top_40, Christian_Rap, Pop_Funk, Jungle, Native_American, Cabaret,
		New_Wave, Psychadelic, Rave, Showtunes, Trailer, Lo_Fi, Tribal, Acid_Punk, Acid_Jazz, Polka, Retro,
		Musical, Rock_Roll, Hard_Rock, Folk, Folk_Rock, National_Folk, Swing, Fast_Fusion, Bebob, Latin, Revival,
		Celtic, Bluegrass, Avantgarde, Gothic_Rock, Progressive_Rock, Psychedelic_Rock, Symphonic_Rock, Slow_Rock,
		Big_Band, Chorus, Easy_Listening, Acoustic, Humour, Speech, Chanson, Opera, Chamber_Music, Sonata,
		Symphony, Booty_Bass, Primus, Porn_Groove, Satire, Slow_Jam, Club, Tango, Samba, Folklore, Ballad,
		Power_Ballad, Rhythmic_Soul, Freestyle, Duet, Punk_Rock, Drum_Solo, A_Cappella, Euro_House, Dance_Hall,
		Goa, Drum_Bass, Club_House, Hardcore, Terror, Indie, BritPop, Afro_Punk, Polsk_Punk, Beat,
		Christian_Gangsta_Rap, Heavy_Metal, Black_Metal, Crossover, Contemporary_Christian, Christian_Rock,
		Merengue, Salsa, Thrash_Metal, Anime, JPop, Synthpop
	}

	/// <summary>
	/// One genre: its number, display name and whether it is a real genre (Standard)
	/// rather than the remix/cover marker.
	/// </summary>
	[Serializable]
	public class GenreItem
	{
		private int id;
		private string name;

		public GenreItem(int id, string name)
		{
			this.id = id;
			this.name = name;
		}

		public int ID { get { return id; } }
		public string Name { get { return name; } }
		/// <summary>True for the numbered genres, false for the RX and CR markers.</summary>
		public bool Standard { get { return id >= 0; } }

		public override string ToString()
		{
			return name;
		}
	}

	/// <summary>
	/// The genre table: lookups and pick lists for the genre editors.
	/// </summary>
	public static class Genres
	{
		private static readonly string[] Names = {
			"Blues", "Classic Rock", "Country", "Dance", "Disco", "Funk", "Grunge", "Hip-Hop", "Jazz", "Metal",
			"New Age", "Oldies", "Other", "Pop", "R&B", "Rap", "Reggae", "Rock", "Techno", "Industrial",
			"Alternative", "Ska", "Death Metal", "Pranks", "Soundtrack", "Euro-Techno", "Ambient", "Trip-Hop",
			"Vocal", "Jazz+Funk", "Fusion", "Trance", "Classical", "Instrumental", "Acid", "House", "Game",
			"Sound Clip", "Gospel", "Noise", "AlternRock", "Bass", "Soul", "Punk", "Space", "Meditative",
			"Instrumental Pop", "Instrumental Rock", "Ethnic", "Gothic", "Darkwave", "Techno-Industrial",
			"Electronic", "Pop-Folk", "Eurodance", "Dream", "Southern Rock", "Comedy", "Cult", "Gangsta", "Top 40",
			"Christian Rap", "Pop/Funk", "Jungle", "Native American", "Cabaret", "New Wave", "Psychadelic", "Rave",
			"Showtunes", "Trailer", "Lo-Fi", "Tribal", "Acid Punk", "Acid Jazz", "Polka", "Retro", "Musical",
			"Rock & Roll", "Hard Rock", "Folk", "Folk-Rock", "National Folk", "Swing", "Fast Fusion", "Bebob",
			"Latin", "Revival", "Celtic", "Bluegrass", "Avantgarde", "Gothic Rock", "Progressive Rock",
			"Psychedelic Rock", "Symphonic Rock", "Slow Rock", "Big Band", "Chorus", "Easy Listening", "Acoustic",
			"Humour", "Speech", "Chanson", "Opera", "Chamber Music", "Sonata", "Symphony", "Booty Bass", "Primus",
			"Porn Groove", "Satire", "Slow Jam", "Club", "Tango", "Samba", "Folklore", "Ballad", "Power Ballad",
			"Rhythmic Soul", "Freestyle", "Duet", "Punk Rock", "Drum Solo", "A Cappella", "Euro-House", "Dance Hall",
			"Goa", "Drum & Bass", "Club-House", "Hardcore", "Terror", "Indie", "BritPop", "Afro-Punk", "Polsk Punk",
			"Beat", "Christian Gangsta Rap", "Heavy Metal", "Black Metal", "Crossover", "Contemporary Christian",
			"Christian Rock", "Merengue", "Salsa", "Thrash Metal", "Anime", "JPop", "Synthpop"
		};

		private static readonly GenreItem[] Items = BuildItems();

		private static GenreItem[] BuildItems()
		{
			List<GenreItem> items = new List<GenreItem>();
			items.Add(new GenreItem((int)GenreID.RX, "Remix"));
			items.Add(new GenreItem((int)GenreID.CR, "Cover"));
			for (int i = 0; i < Names.Length; i++)
				items.Add(new GenreItem(i, Names[i]));
			return items.ToArray();
		}

		/// <summary>The genre with this number, or null. RX and CR only with includeSpecial.</summary>
		public static GenreItem FindGenre(int id, bool includeSpecial)
		{
			foreach (GenreItem item in Items)
				if (item.ID == id && (item.Standard || includeSpecial))
					return item;
			return null;
		}

		/// <summary>The genre with this name (case ignored), or null. Remix and Cover only with includeSpecial.</summary>
		public static GenreItem FindGenreForName(string name, bool includeSpecial)
		{
			foreach (GenreItem item in Items)
				if (string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase) && (item.Standard || includeSpecial))
					return item;
			return null;
		}

		/// <summary>
		/// A new pick set of the genres, none selected; with includeNone a "&lt;none&gt;" row numbered -3,
		/// with includeSpecial the Remix and Cover rows.
		/// </summary>
		public static GenrePickDS GetGenrePickSet(bool includeNone, bool includeSpecial)
		{
			GenrePickDS ds = new GenrePickDS();
			if (includeNone)
				ds.tblPick.AddtblPickRow(-3, "<none>", false);	// -3: no genre
			foreach (GenreItem item in Items)
				if (item.Standard || includeSpecial)
					ds.tblPick.AddtblPickRow(item.ID, item.Name, false);
			return ds;
		}
	}

	/// <summary>
	/// Typed DataSet of genre picks: table tblPick keyed by GenreNumber.
	/// </summary>
	[Serializable]
	[System.ComponentModel.DesignerCategory("code")]
	public class GenrePickDS : DataSet
	{
		private tblPickDataTable tabletblPick;

		public GenrePickDS()
		{
			DataSetName = "GenrePickDS";
			tabletblPick = new tblPickDataTable();
			Tables.Add(tabletblPick);
		}

		public tblPickDataTable tblPick
		{
			get { return tabletblPick; }
		}

		public class tblPickDataTable : DataTable
		{
			public tblPickDataTable() : base("tblPick")
			{
				DataColumn key = Columns.Add("GenreNumber", typeof(int));
				Columns.Add("GenreName", typeof(string));
				Columns.Add("GenreSelected", typeof(bool)).DefaultValue = false;
				PrimaryKey = new DataColumn[] { key };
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
				return (tblPickRow)NewRow();
			}

			public void AddtblPickRow(tblPickRow row)
			{
				Rows.Add(row);
			}

			public tblPickRow AddtblPickRow(int genreNumber, string genreName, bool genreSelected)
			{
				tblPickRow row = NewtblPickRow();
				row.GenreNumber = genreNumber;
				row.GenreName = genreName;
				row.GenreSelected = genreSelected;
				Rows.Add(row);
				return row;
			}

			public tblPickRow FindByGenreNumber(int genreNumber)
			{
				return (tblPickRow)Rows.Find(genreNumber);
			}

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

			public int GenreNumber
			{
				get { return (int)this["GenreNumber"]; }
				set { this["GenreNumber"] = value; }
			}

			public string GenreName
			{
				get { return (string)this["GenreName"]; }
				set { this["GenreName"] = value; }
			}

			public bool GenreSelected
			{
				get { return (bool)this["GenreSelected"]; }
				set { this["GenreSelected"] = value; }
			}
		}
	}
}
