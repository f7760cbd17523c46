// Stand-in for the Unity engine: animation components record which clip is playing; each clip
// lasts one second unless the host sets its length.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        /// <summary>The clip last played or faded to.</summary>
        public string playing;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                {
                    state = new AnimationState();
                    states[name] = state;
                }
                return state;
            }
        }

        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        public bool Play(string animation, PlayMode mode)
        {
            return Play(animation);
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

    }

    public class AnimationState
    {
        public float length = 1f;
        public float speed = 1f;
        public WrapMode wrapMode;
    }

    public enum WrapMode
    {
        Default,
        ClampForever
    }

    public enum PlayMode
    {
        StopSameLayer,
        StopAll
    }
}
