// Stand-in for the video-ads SDK counter: no ad is ever shown, so there is nothing to count.
using Jalrinor.Cs;

public class ShooterVideoAds : Singleton<ShooterVideoAds>
{
    public void Reset()
    {
    }
}
