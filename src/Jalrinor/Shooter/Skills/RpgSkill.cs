/*
 * Runs the rocket-launcher skill. Start puts the missile at firePosition, points it at target and
 * hands it to a MovingTask. When that task finishes, the missile is hidden and an RpgItem made at
 * the target point is passed to Explode. The projector methods all forward to ShowProjector or
 * MoveProjector under the single PROJECTOR key, and Stop and OnDestroy hide or destroy it.
 */
using Jalrinor.Tasks;
using UnityEngine;

namespace Jalrinor.Shooter.Skills
{
    /// <summary>
    /// Fires the launcher's missile from firePosition straight at target, where it blows up; a
    /// marker shows where it will land.
    /// </summary>
    public class RpgSkill : AbsSkill
    {
        public const string PROJECTOR = "rpg_projector";
        public const float MISSILE_SPEED = 40f;

        public Vector3 target;
        public Transform firePosition;
        public GameObject missile;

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

        public override void Start()
        {
            // With no missile or muzzle the skill does nothing; target needs no check because a
            // Vector3 cannot be null.
            if (missile == null || firePosition == null)
            {
                return;
            }

            GameObject theMissile = missile;
            Vector3 src = firePosition.position;
            Vector3 dst = target;

            theMissile.SetActiveRecursively(true);
            theMissile.transform.position = src;
            theMissile.transform.LookAt(dst);

            // The callback captures theMissile and dst, so the blast lands where the shot was
            // aimed even if target changes in flight.
            new MovingTask(src, dst, theMissile, MISSILE_SPEED, true, TimeType.Game).Proccess(null, task =>
            {
                if (theMissile != null)
                {
                    theMissile.SetActiveRecursively(false);
                }
                Explode(CreateItem<RpgItem>("rpg", dst));
            });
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
