namespace DALMEVIA.PCSuit
{
	/// <summary>
	/// Error codes returned by the phone; zero means success, and values from 100 belong to the
	/// music player.
	/// </summary>
	public enum JOERROR
	{
		// general error code
		JO_ERR_SUCCESS            = 0,
		JO_ERR_UNKNOW             = 1,
		JO_ERR_EXCEPTION          = 2,
		JO_ERR_OBJ_NULL           = 3,

		//music player error code
		JO_ERR_PLAY_PULLING       = 100,
		JO_ERR_PLAY_NULL          = 101,
		JO_ERR_PLAY_PULL_FAILED   = 102,
		/// <summary>
		/// Unlike the pull errors, this reports that playback of the song itself failed.
		/// </summary>
		JO_ERR_PLAY_FAILED        = 103, // player cannot play the song
	}
}
