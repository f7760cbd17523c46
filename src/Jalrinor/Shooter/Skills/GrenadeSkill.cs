using UnityEngine;

namespace Jalrinor.Shooter.Skills
{
    public class GrenadeSkill : AbsSkill
    {
        public Vector3 srcPosition;
        public Vector3 dstPosition;

        public void EnableProjector(bool show)
        {
        }

        public void InitProjector(Vector3 point)
        {
        }

        public void UpdateProjector(Vector3 point)
        {
        }

        public void EnableGrenade(Transform hand, bool show)
        {
        }
    }
}
