using UnityEngine;

namespace AiHelper
{
    public static class aiHelper{

        /// <summary>
        /// Is the end of the trace visible from its start?
        /// </summary>
        /// <param name="TraceStart">The object the trace starts from.</param>
        /// <param name="TraceEnd">The object that's to be checked if it's visible.</param>
        public static bool IsVisible(GameObject TraceStart, GameObject TraceEnd)
        {
            RaycastHit hit;
            if (TraceEnd == null || TraceStart == null)
            {
                return false;
            }

            Vector3 direction = TraceEnd.transform.position - TraceStart.transform.position;

            //Perform a raycast and check what it hits
            if (Physics.Raycast(TraceStart.transform.position, direction.normalized, out hit, direction.magnitude, -5))
                if (hit.transform.position != TraceEnd.transform.position && hit.transform.gameObject.layer != 12)
                {
                    return false;
                }

            return true;
        }

        public static bool IsVisible(Vector3 TraceStart, Vector3 TraceEnd)
        {
            RaycastHit hit;

            Vector3 direction = TraceEnd - TraceStart;

            //Perform a raycast and check what it hits
            if (Physics.Raycast(TraceStart, direction.normalized, out hit, direction.magnitude, -5))
                if (hit.transform.position != TraceEnd && hit.transform.gameObject.layer != 12)
                {
                    return false;
                }

            return true;
        }

        public static bool IsVisible(Vector3 TraceStart, Vector3 TraceEnd, int ignoredLayer)
        {
            RaycastHit hit;

            Vector3 direction = TraceEnd - TraceStart;

            //Perform a raycast and check what it hits
            if (Physics.Raycast(TraceStart, direction.normalized, out hit, direction.magnitude, -5))
                if (hit.transform.position != TraceEnd && hit.transform.gameObject.layer != ignoredLayer)
                {
                    return false;
                }

            return true;
        }

    }
}
