// Stand-in for the engine's NavMeshAgent: no navigation mesh; it moves straight towards its destination at its speed each frame.
namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;

		[System.NonSerialized] bool hasDestination;
		[System.NonSerialized] Vector3 destination;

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
			Vector3 offset = destination - transform.position;
			float distance = offset.magnitude;
			float step = speed * Time.deltaTime;
			if (distance <= step)
			{
				transform.position = destination;
				hasDestination = false;
			}
			else
				transform.position += offset / distance * step;
		}
	}
}
