// Stand-in for the Unity engine: a navigation agent that moves its object straight toward the
// destination at its speed each frame (the path is always complete).
namespace UnityEngine
{
    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        Vector3 destination;
        bool hasDestination;

        public float remainingDistance
        {
            get { return hasDestination ? Vector3.Distance(transform.position, destination) : 0f; }
        }

        public NavMeshPathStatus pathStatus
        {
            get { return NavMeshPathStatus.PathComplete; }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }

        void Update()
        {
            if (!hasDestination)
                return;
            Vector3 toGo = destination - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = toGo.magnitude <= step ? destination : transform.position + toGo.normalized * step;
        }
    }

    public enum NavMeshPathStatus
    {
        PathComplete
    }
}
