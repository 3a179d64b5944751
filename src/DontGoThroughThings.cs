using UnityEngine;

/// <summary>
/// Keeps the fast ball from passing through a collider between two physics steps: each step casts a
/// line from the last position to the new one, and a solid collider crossed on the way puts the
/// ball back where it met that collider. BallController resets and enables it at each throw.
/// </summary>
[System.Serializable]
public class DontGoThroughThings : MonoBehaviour
{
	private Vector3 previousPosition;
	private float radius;

	public virtual void Awake()
	{
		SphereCollider sphere = GetComponent(typeof(SphereCollider)) as SphereCollider;
		radius = sphere.radius * Mathf.Max(transform.localScale.x, Mathf.Max(transform.localScale.y, transform.localScale.z));
		previousPosition = transform.position;
	}

	public virtual void Reset()
	{
		previousPosition = transform.position;
	}

	public virtual void FixedUpdate()
	{
		Vector3 movement = transform.position - previousPosition;
		float distance = movement.magnitude;
		// A step shorter than the ball's radius cannot skip over anything.
		if (distance > radius)
		{
			RaycastHit hit;
			if (Physics.Raycast(previousPosition, movement / distance, out hit, distance, -1)
				&& !hit.collider.isTrigger && hit.collider.gameObject != gameObject)
			{
				transform.position = hit.point - (movement / distance) * radius;
			}
		}
		previousPosition = transform.position;
	}
}
