using System.Collections;
using Jalrinor.Cs;
using UnityEngine;

namespace Jalrinor.Shooter.Skills
{
    /// <summary>
    /// Calls in a bomb: a second after the call, a blast of the skill's value and radius goes
    /// off at dstPosition.
    /// </summary>
    public class BomberSkill : AbsSkill
    {
        public const string PROJECTOR = "bomber_projector";
        public const float DELAY = 1f;

        public Vector3 srcPosition;
        public Vector3 dstPosition;

        public void EnableProjector(bool show)
        {
            if (show)
            {
                MoveProjector(PROJECTOR, dstPosition);
            }
            ShowProjector(PROJECTOR, show);
        }

        public override void Start()
        {
            SingletonScript<Handler>.Instance.StartCoroutine(BombC(dstPosition));
        }

        IEnumerator BombC(Vector3 position)
        {
            yield return new WaitForSeconds(DELAY);
            Explode(CreateItem<GrenadeItem>("bomb", position));
        }

        public override void Stop()
        {
            EnableProjector(false);
        }

        public override void OnDestroy()
        {
            DestroyProjector();
        }
    }
}
