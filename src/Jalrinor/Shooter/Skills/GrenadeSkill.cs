using UnityEngine;

namespace Jalrinor.Shooter.Skills
{
    /// <summary>
    /// Throws a grenade from srcPosition that flies an arc to dstPosition and blows up there; a
    /// marker shows where it will land and a grenade shows in the thrower's hand while aiming.
    /// </summary>
    public class GrenadeSkill : AbsSkill
    {
        public const string PROJECTOR = "grenade_projector";
        public const string HAND_GRENADE = "grenade_hand";

        public Vector3 srcPosition;
        public Vector3 dstPosition;

        /// <summary>
        /// The grenade held in the hand while aiming, made when first shown.
        /// </summary>
        public GameObject handGrenade;

        public void EnableProjector(bool show)
        {
            ShowProjector(PROJECTOR, show);
        }

        public void InitProjector(Vector3 point)
        {
            MoveProjector(PROJECTOR, point);
        }

        public void UpdateProjector(Vector3 point)
        {
            MoveProjector(PROJECTOR, point);
        }

        public void EnableGrenade(Transform hand, bool show)
        {
            if (handGrenade == null)
            {
                if (!show)
                {
                    return;
                }
                handGrenade = new GameObject(HAND_GRENADE);
            }

            if (show && hand != null && handGrenade.transform.parent != hand)
            {
                handGrenade.transform.parent = hand;
                handGrenade.transform.localPosition = Vector3.zero;
                handGrenade.transform.localRotation = Quaternion.identity;
            }
            handGrenade.SetActiveRecursively(show);
        }

        public override void Start()
        {
            Vector3 dst = dstPosition;
            GrenadeItem item = CreateItem<GrenadeItem>("grenade", srcPosition);
            new ParabolaTask(srcPosition, dst, item.gameObject).Proccess(null, task =>
            {
                if (item == null)
                {
                    return;
                }
                item.selfTransform.position = dst;
                Explode(item);
            });
        }

        public override void Stop()
        {
            EnableProjector(false);
            if (handGrenade != null)
            {
                handGrenade.SetActiveRecursively(false);
            }
        }

        public override void OnDestroy()
        {
            DestroyProjector();
            if (handGrenade != null)
            {
                Object.Destroy(handGrenade);
            }
            handGrenade = null;
        }
    }
}
