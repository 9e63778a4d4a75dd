// Stands in for the iOS media-player binding: no user music is ever playing.
public static class MediaPlayerBinding
{
	public static bool IsMusicPlaying()
	{
		return false;
	}
}
