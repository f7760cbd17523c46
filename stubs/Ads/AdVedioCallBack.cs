// Stand-in for the ad SDK: the video-ad callbacks; calls are logged, nothing is ever granted.
public class AdVedioCallBack
{
    static AdVedioCallBack sInstance;

    public static AdVedioCallBack Instance
    {
        get
        {
            if (sInstance == null)
                sInstance = new AdVedioCallBack();
            return sInstance;
        }
    }

    public void showFullAdGameOverDelay()
    {
        UnityEngine.Debug.Log("[ads] showFullAdGameOverDelay()");
    }

    public void whenPausePanelOff()
    {
        UnityEngine.Debug.Log("[ads] whenPausePanelOff()");
    }

    public void whenPausePanelOn()
    {
        UnityEngine.Debug.Log("[ads] whenPausePanelOn()");
    }
}
