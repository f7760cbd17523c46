using UnityEngine;

namespace Jalrinor.Shooter.Skills
{
    public class BomberSkill : AbsSkill
    {
        public Vector3 srcPosition;
        public Vector3 dstPosition;

        public void EnableProjector(bool show)
        {
        }
    }
}
