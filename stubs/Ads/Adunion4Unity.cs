// Stand-in for the ad SDK: the ad-network bridge; calls are logged, no ad is ever shown.
public class Adunion4Unity
{
    static Adunion4Unity sInstance;

    public static Adunion4Unity Instance
    {
        get
        {
            if (sInstance == null)
                sInstance = new Adunion4Unity();
            return sInstance;
        }
    }

    public void HiddenVideoIcon()
    {
        UnityEngine.Debug.Log("[ads] HiddenVideoIcon()");
    }

    public void initBuckCount()
    {
        UnityEngine.Debug.Log("[ads] initBuckCount()");
    }

    public void setFailState()
    {
        UnityEngine.Debug.Log("[ads] setFailState()");
    }

    public void setWinState()
    {
        UnityEngine.Debug.Log("[ads] setWinState()");
    }

    // Called on every UI tap, so it logs nothing.
    public void ShowBackAppAds(string eventName)
    {
    }

    // Called on every UI tap, so it logs nothing.
    public void ShowBattleReadyAds(string eventName)
    {
    }

    public void showDelayVideoIcon()
    {
        UnityEngine.Debug.Log("[ads] showDelayVideoIcon()");
    }

    public void showFirstAdToMain()
    {
        UnityEngine.Debug.Log("[ads] showFirstAdToMain()");
    }

    public void ShowFullScreenAd(string placement)
    {
        UnityEngine.Debug.Log("[ads] ShowFullScreenAd(" + placement + ")");
    }

    public void ShowVideoIcon()
    {
        UnityEngine.Debug.Log("[ads] ShowVideoIcon()");
    }
}
