using UnityEngine;

namespace Jalrinor.Shooter.Skills
{
    public class RpgSkill : AbsSkill
    {
        public Vector3 target;
        public Transform firePosition;
        public GameObject missile;

        public void EnableProjector(bool show)
        {
        }

        public void InitProjector(Vector3 point)
        {
        }

        public void UpdateProjector(Vector3 point)
        {
        }
    }
}
