// Stand-in for NGUI: a scale tween; the game only replays it (the crosshair's kick, the level-up
// text), so it has no scale of its own to set.
using UnityEngine;

public class TweenScale : UITweener
{
    protected override void OnUpdate(float factor)
    {
    }
}
