// Stand-in for the Unity engine: animation components hold their clips' states (each clip
// lasts one second); nothing is played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                // An unknown name gets a new state here, whereas Unity's indexer gives null for a
                // clip it does not hold.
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
            return states.ContainsKey(animation);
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
        ClampForever
    }

    public enum PlayMode
    {
        StopAll
    }
}
