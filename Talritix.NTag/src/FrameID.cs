namespace Talritix.NTag
{
	/// <summary>
	/// Identifies the meaning of a meta frame, independent of the tag format it was read from.
	/// Every member has its own value, so ToString always gives the one name below (processors
	/// find their frame handlers by that name).
	/// </summary>
	public enum FrameID
	{
		/// <summary>No frame.</summary>
		None = 0,
		/// <summary>A frame the processor could not interpret; kept as raw data.</summary>
		Unknown,
		Title,
		SubTitle,
		ContentGroup,
		Album,
		AlbumSortOrder,
		LeadArtist,
		Band,
		Conductor,
		MixArtist,
		Composer,
		Lyricist,
		OriginalAlbum,
		OriginalArtist,
		OriginalLyricist,
		OriginalFile,
		Copyright,
		EncodedBy,
		EncoderSettings,
		FileOwner,
		InitialKey,
		Language,
		Mood,
		NetRadioOwner,
		NetRadioStation,
		PartNum,
		PerformerSortOrder,
		ProducedNotice,
		Publisher,
		RecordingCode,
		TitleSortOrder,
		AudioFileType,
		UserText,
		Comment,
		LyricsUnsync,
		TermsOfUse,
		UrlArtist,
		UrlAudiofile,
		UrlAudioSource,
		UrlCommercial,
		UrlCopyright,
		UrlPayment,
		UrlPublisher,
		UrlRadio,
		UrlUser,
		Genre,
		MediaSource,
		TrackNum,
		Picture,
		MusicianCredits,
		InvolvedPeople,
		Popularimiter,
		Reverb,
		RelativeVolume,
		GeneralObject,
		Private,
		UniqueFileID,
		BufferSize,
		EncryptReg,
		GroupReg,
		Encryption,
		Ownership,
		EventTiming,
		LyricsSynch,
		MCDI,
		Year,
		RecordingTime,
		ReleaseOriginalTime,
		EncodingTime,
		ReleaseTime,
		TaggingTime
	}

	/// <summary>
	/// The picture type of a picture frame, in the order of the ID3v2 APIC picture type byte.
	/// </summary>
	public enum PictureType
	{
		Other = 0,
		Icon,
		OtherIcon,
		CoverFront,
		CoverBack,
		LeafletPage,
		Media,
		LeadArtist,
		Performer,
		Conductor,
		Band,
		Composer,
		Lyricist,
		RecordingLocation,
		DuringRecording,
		DuringPerformance,
		MovieScreenCapture,
		ColouredFish,
		Illustration,
		BandLogoType,
		PublisherLogotype
	}
}
