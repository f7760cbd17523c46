// Stand-in for the video-ads SDK counter: counts the videos watched today; no ad is ever shown.
using Jalrinor.Cs;

public class ShooterVideoAds : Singleton<ShooterVideoAds>
{
    public int watched;

    public void Reset()
    {
        watched = 0;
    }
}
