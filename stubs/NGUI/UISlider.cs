// Stand-in for NGUI: a slider whose value change runs its onChange delegates (no dragging here).
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    // The camera used for dragging; the game sets it by reflection.
    Camera mCam;
    float mValue;

    public float value
    {
        get { return mValue; }
        set
        {
            if (mValue != value)
            {
                mValue = value;
                EventDelegate.Execute(onChange);
            }
        }
    }

}
