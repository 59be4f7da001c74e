/*
 * Moves a Target object along this object's child Waypoint components in Index order, steering it
 * through its NavMeshAgent and, when present, its AIController. Start delays the route by
 * StartLatency. StartWalking gathers and sorts the points and places the Target on the first one.
 * FixedUpdate then steers toward the current point, waits out its StayTime once the Target is
 * close, and moves to the next point. At the end of the list the route restarts only when Loop is
 * set, and OnDrawGizmos draws the same sorted route in the editor.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaypointController : MonoBehaviour
{
	public GameObject Target;
	public bool Loop = true;
	public bool Circular;
	public float StartLatency;
	/// <summary>
	/// Filled by StartWalking, so it and current stay empty until StartLatency has passed;
	/// FixedUpdate does nothing while current is null.
	/// </summary>
	List<Waypoint> waypoints;
	Waypoint current;
	/// <summary>
	/// Position of current within the sorted list, compared with the count to detect the end of the
	/// route.
	/// </summary>
	int _current;
	float timer;
	// Use this for initialization
	void Start ()
	{
		Invoke ("StartWalking", StartLatency);
	}

	void StartWalking ()
	{
		waypoints = new List<Waypoint> ();
		for (int i = 0; i < transform.childCount; i++) {
			if (transform.GetChild (i).GetComponent<Waypoint> () != null) {
				waypoints.Add (transform.GetChild (i).GetComponent<Waypoint> ());
			}
		}

		waypoints.Sort (delegate(Waypoint x, Waypoint y) {
			return x.Index.CompareTo (y.Index);
		});
		if (waypoints.Count > 0) {
			_current = 0;
			current = waypoints [0];
			timer = current.StayTime;
			Target.transform.position = current.transform.position;
		}
	}

	void FixedUpdate ()
	{
		if (current != null) {
			// An AIController with UseWaypoints off takes no steering from the route, but the
			// current point and its timer are kept.
			bool pass = true;
			if (Target.GetComponent<AIController> () != null && !Target.GetComponent<AIController> ().UseWaypoints) {
				pass = false;
			}

			if (pass) {
				if (Target.GetComponent<UnityEngine.AI.NavMeshAgent> ().destination != current.transform.position && Target.GetComponent<UnityEngine.AI.NavMeshAgent> ().enabled) {
					Target.GetComponent<UnityEngine.AI.NavMeshAgent> ().destination = current.transform.position;
				}

				if (Target.GetComponent<AIController> () != null) {
					Target.GetComponent<AIController> ().SetMoveVec (current.transform.position);
					Target.GetComponent<AIController> ().SetOtherPlayer (current.gameObject);
				}

				// Arrival means being within the agent's stopping distance plus one unit. The
				// timer drops 0.1 per physics tick, so a StayTime of 2 holds the Target for 20
				// ticks.
				if (Vector3.Distance (Target.transform.position, current.transform.position) <= Target.GetComponent<UnityEngine.AI.NavMeshAgent> ().stoppingDistance + 1f) {
					if (timer > 0) {
						timer -= .1f;
					} else {
						bool pass_go = true;
						if (Target.GetComponent<AIController> () != null) {
							// Moving on waits while the AIController reports a closest zombie, so
							// the Target stays at the point until that clears.
							if (Target.GetComponent<AIController> ().GetClosestZombie () != null) {
								pass_go = false;
							}
						}
						if (pass_go) {
							if (_current + 1 < waypoints.Count) {
								_current++;
								current = waypoints [_current];
								timer = current.StayTime;
							} else {
								if (Loop) {
									// Non-circular loops teleport the Target back to the first
									// point, while circular ones let the steering above walk it
									// back. Without Loop, the last point stays current and the
									// Target remains there.
									if (!Circular) {
										Target.transform.position = waypoints [0].transform.position;
										current = waypoints [0];
										_current = 0;
										timer = current.StayTime;
									} else {
										current = waypoints [0];
										_current = 0;
										timer = current.StayTime;
									}
								}
							}
						}
					}
				}
			}
		}
	}

	void OnDrawGizmos ()
	{
		// The list is rebuilt on every draw, so the route shown matches the children in edit mode,
		// before StartWalking has ever run.
		waypoints = new List<Waypoint> ();
		for (int i = 0; i < transform.childCount; i++) {
			if (transform.GetChild (i).GetComponent<Waypoint> () != null) {
				waypoints.Add (transform.GetChild (i).GetComponent<Waypoint> ());
			}
		}

		waypoints.Sort (delegate(Waypoint x, Waypoint y) {
			return x.Index.CompareTo (y.Index);
		});

		Gizmos.color = Color.yellow;
		if (waypoints != null && waypoints.Count > 0) {
			for (int i = 0; i < waypoints.Count; i++) {
				Waypoint prev = waypoints [0];
				if (i - 1 > 0) {
					prev = waypoints [i - 1];
				}
				Gizmos.DrawLine (prev.transform.position, waypoints [i].transform.position);
				Gizmos.DrawSphere (waypoints [i].transform.position, .25f);
				if (i == waypoints.Count - 1 && Circular) {
					Gizmos.DrawLine (waypoints [i].transform.position, waypoints [0].transform.position);
				}
			}
		}
	}
}
