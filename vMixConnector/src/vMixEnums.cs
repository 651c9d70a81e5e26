namespace vMixConnector
{
	/// <summary>
	/// Available activators in vMix
	/// </summary>
	public enum vMixAcitvators
	{
		/// <summary>
		/// Whether the input is in the currently recorded output (determined by program or multiview) (per-input)
		/// </summary>
		Input,
		/// <summary>
		/// Whether the input is in the presview bus of the selected vMix preview (per-input)
		/// </summary>
		InputPreview,
		/// <summary>
		/// Whether the audio is enabled for the input (per-input)
		/// </summary>
		InputAudio,
		/// <summary>
		/// Whether the audio is "Solo" enabled for the input (per-input)
		/// </summary>
		InputSolo,
		/// <summary>
		/// The volume from 0-100 of the input (per-input)
		/// </summary>
		InputVolume,
		/// <summary>
		/// Whether the audio is enabled for the vMix master (per-output)
		/// </summary>
		MasterAudio,
		/// <summary>
		/// Whether the input is on the overlay 1 channel (per-input)
		/// </summary>
		Overlay1,
		/// <summary>
		/// Whether the input is on the overlay 2 channel (per-input)
		/// </summary>
		Overlay2,
		/// <summary>
		/// Whether the input is on the overlay 3 channel (per-input)
		/// </summary>
		Overlay3,
		/// <summary>
		/// Whether the input is on the overlay 4 channel (per-input)
		/// </summary>
		Overlay4,
		/// <summary>
		/// Whether the input is on the overlay 5 channel (per-input)
		/// </summary>
		Overlay5,
		/// <summary>
		/// Whether the input is on the overlay 6 channel (per-input)
		/// </summary>
		Overlay6,
		/// <summary>
		/// The volume from 0-100 of the vMix master (per-output)
		/// </summary>
		MasterVolume,
		/// <summary>
		/// The volume from 0-100 of the vMix audio bus A (per-output)
		/// </summary>
		BusAVolume,
		/// <summary>
		/// The volume from 0-100 of the vMix audio bus B (per-output)
		/// </summary>
		BusBVolume,
		/// <summary>
		/// The volume from 0-100 of the vMix audio bus C (per-output)
		/// </summary>
		BusCVolume,
		/// <summary>
		/// The volume from 0-100 of the vMix audio bus D(per-output)
		/// </summary>
		BusDVolume,
		/// <summary>
		/// The volume from 0-100 of the vMix audio bus E (per-output)
		/// </summary>
		BusEVolume,
		/// <summary>
		/// The volume from 0-100 of the vMix audio bus F (per-output)
		/// </summary>
		BusFVolume,
		/// <summary>
		/// The volume from 0-100 of the vMix audio bus G (per-output)
		/// </summary>
		BusGVolume,
		/// <summary>
		/// Whether the replay plugin is recording (per-output)
		/// </summary>
		ReplayRecording,
	}

	/// <summary>
	/// Available input types in vMix
	/// </summary>
	public enum vMixInputType
	{
		/// <summary>
		/// Other input type
		/// </summary>
		Other,
		/// <summary>
		/// Camera input type
		/// </summary>
		Camera,
		/// <summary>
		/// Secure Reliable Transport input type
		/// </summary>
		SRT,
		/// <summary>
		/// Network Device Interface input type
		/// </summary>
		NDI,
		/// <summary>
		/// Replay input type
		/// </summary>
		Replay,
		/// <summary>
		/// Replay preview input type
		/// </summary>
		ReplayPreview,
		/// <summary>
		/// Video input type
		/// </summary>
		Video,
		/// <summary>
		/// Audio input type
		/// </summary>
		Audio,
		/// <summary>
		/// Colour input type
		/// </summary>
		Colour,
		/// <summary>
		/// Image input type
		/// </summary>
		Image,
	}

	/// <summary>
	/// Available audio bus types in vMix
	/// </summary>
	public enum vMixAudioBusType
	{
		/// <summary>
		/// Master audio bus
		/// </summary>
		Master,
		/// <summary>
		/// Audio bus A
		/// </summary>
		BusA,
		/// <summary>
		/// Audio bus B
		/// </summary>
		BusB,
		/// <summary>
		/// Audio bus C
		/// </summary>
		BusC,
		/// <summary>
		/// Audio bus D
		/// </summary>
		BusD,
		/// <summary>
		/// Audio bus E
		/// </summary>
		BusE,
		/// <summary>
		/// Audio bus F
		/// </summary>
		BusF,
		/// <summary>
		/// Audio bus G
		/// </summary>
		BusG,
		/// <summary>
		/// Unknown audio bus
		/// </summary>
		Unknown
	}
}
