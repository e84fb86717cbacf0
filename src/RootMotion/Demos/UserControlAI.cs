/*
 * Walks a character toward a target on the ground plane by writing a move vector into the
 * inherited state each frame, optionally looping through patrol points. Start gathers
 * targetsParent's children in order, then Update advances the target through CalculatePath before
 * steering.
 */
using UnityEngine;

namespace RootMotion.Demos {
	/// <summary>
	/// AI control adapted from Unity Character controller demo scene scripts.
	/// </summary>
	public class UserControlAI : UserControlThirdPerson {

        public Transform moveTarget;
        public bool havePatroul = false;
        public Transform targetsParent;
        public float AI_stopDistance = 1;
        private Transform[] points;
        private int curPointId = 0;
        // Properties
        public float stoppingDistance = 0.5f;
        public float stoppingThreshold = 1.5f;


        void Start()
        {
            if (havePatroul == true)
            {
                points = new Transform[targetsParent.transform.childCount];

                for (int i = 0; i < targetsParent.transform.childCount; i++)
                {
                    points[i] = targetsParent.transform.GetChild(i);
                }

                moveTarget = points[curPointId];
            }
        }

        protected override void Update()
        {
            if (havePatroul == true)
            {
                // Returning here skips the steering below, so state.move keeps its previous value.
                if (points.Length < 2)
                {
                    Debug.LogWarning("Not enouth patroul points");
                    return;
                }
                CalculatePath();
            }

            float speed = walkByDefault ? 0.5f: 1f;

            Vector3 dir = moveTarget.position - transform.position;
            // Flattened so height differences affect neither direction nor stopping distance.
            dir.y = 0f;

            // While moving it stops within 0.5; once stopped it restarts only beyond 0.5 × 1.5 =
            // 0.75, which avoids jitter at the edge.
            float stopping = state.move != Vector3.zero ? stoppingDistance : stoppingDistance * stoppingThreshold;
            state.move = dir.magnitude > stopping ? dir.normalized * speed : Vector3.zero; // stop when near target
        }

        void CalculatePath()
        {
            // Uses unflattened 3D distance; the index wraps to the first point after the last.
            if (Vector3.Distance(transform.position, moveTarget.position) <= AI_stopDistance)
            {
                curPointId++;
                if (curPointId >= points.Length)
                {
                    curPointId = 0;
                }
                moveTarget = points[curPointId];
            }
        }


    }
}
