// Stand-in for the video player plug-in: no video can play here, so none is ever playing.
public static class MoviePlayer
{
    public static int PlayingCount
    {
        get { return 0; }
    }
}
