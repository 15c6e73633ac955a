/*
 * Turns world positions into graph nodes and hands them to Pathfinder.FindPath. For each position
 * it first checks only the nodes that the ZoneSystem on the WorldEntities object returns for that
 * position. It falls back to scanning the whole array when none of those is visible, and in both
 * cases the nearest node AiHelper reports visible is chosen. The zone lookup, a scratch visibility
 * list and the last candidate are static and shared by every caller.
 */
using UnityEngine;
using System.Collections.Generic;
using PathFinder;


// This class invokes the algorithem for pathfinding
namespace PathSystem
{
    public static class Pathsystem
    {
        /// <summary>
        /// Keeps the last chosen node between calls; each successful search overwrites it before
        /// returning.
        /// </summary>
        private static GameObject closestVisibleCandidate;
        private static GameObject zoneSystem;
        static List<GameObject> visibleObjects = new List<GameObject>();
		
        //return the shortest path given the pathnode array startvector3 and end vector 3 and an array pathnodes
		public static List<GameObject> GetPath(GameObject[] Pathnodes, Vector3 start, Vector3 end) {
            GameObject startingPoint;
            GameObject finalDestination;
            //find the closest/visible pathnode to start

            startingPoint = FindClosestVisiblePathnodeOptimized(start, Pathnodes);
            // Falls back to every node only when no zone node is visible; if that also fails, null
            // reaches FindPath, which then returns null.
            if (startingPoint == null)
            {
                startingPoint = FindvisiblePathnode(start, Pathnodes);
            }
            finalDestination = FindClosestVisiblePathnodeOptimized(end, Pathnodes);
            if (finalDestination == null)
            {
                finalDestination = FindvisiblePathnode(end, Pathnodes);
            }
            return Pathfinder.FindPath(startingPoint, finalDestination);
        }

        /// <summary>
        /// Variant for a goal that is already a node, so only the start position is resolved.
        /// </summary>
        public static List<GameObject> GetPath(GameObject[] Pathnodes, Vector3 start, GameObject end)
        {

            GameObject startingPoint;

            startingPoint = FindClosestVisiblePathnodeOptimized(start, Pathnodes);

            if (startingPoint == null)
            {

                startingPoint = FindvisiblePathnode(start, Pathnodes);
            }

            return Pathfinder.FindPath(startingPoint, end);
        }

        public static GameObject FindClosestVisiblePathnodeOptimized(Vector3 origin, GameObject[] nodeArray)
        {
            // Found by name once and cached until ResetZoneSystem clears it.
            if (zoneSystem == null)
            {
                zoneSystem = GameObject.Find("WorldEntities");
            }
            List<GameObject> pathNodes = zoneSystem.GetComponent<ZoneSystem>().FetchPathNodes(origin);

            // each orivate path finder object calls the zonesyste, which is evidently
            //  very slow depending on the amount of children.
            return FindvisiblePathnode(origin, pathNodes);
        }

        public static void ResetZoneSystem()
        {
            // Clearing the cache makes the next lookup call GameObject.Find again.
            zoneSystem = null;
            visibleObjects.Clear();
            closestVisibleCandidate = null;
        }

        private static GameObject FindvisiblePathnode(Vector3 origin, List<GameObject> nodeArray)
        {
            float closestDist = Mathf.Infinity;
            // Shared scratch list, emptied at the start of each call.
            visibleObjects.Clear();
            //iterate through all nodes, check their visibility
            foreach (GameObject otherNode in nodeArray)
            {
                // AiHelper decides visibility from the origin to the node's position; invisible
                // nodes are skipped even if they are closer.
                if (AiHelper.aiHelper.IsVisible(origin, otherNode.transform.position))
                {
                    visibleObjects.Add(otherNode);
                }

            }

            //iterate through visibleObjects, get the one with closest distance

            if (visibleObjects.Count > 0)
            {

                foreach (GameObject visible in visibleObjects)
                {
                    // Any finite distance beats the initial infinity, so the first visible node is
                    // always taken; e.g. visible nodes at 7 and 3 units give the one at 3.
                    float tempDistance = Vector3.Distance(origin, visible.transform.position);
                    if (tempDistance < closestDist)
                    {
                        closestVisibleCandidate = visible;
                        closestDist = tempDistance;
                    }

                }
                return closestVisibleCandidate;
            }

            return null;
        }


        /// <summary>
        /// Same nearest-visible search over a plain array, used as the fallback over the whole node
        /// set.
        /// </summary>
        public static GameObject FindvisiblePathnode(Vector3 origin, GameObject[] nodeArray)
        {
            float closestDist = Mathf.Infinity;
            visibleObjects.Clear();
            //iterate through all nodes, check their visibility
            foreach (GameObject otherNode in nodeArray)
            {
                if (AiHelper.aiHelper.IsVisible(origin, otherNode.transform.position))
                {
                    visibleObjects.Add(otherNode);
                }

            }

            //iterate through visibleObjects, get the one with closest distance

            if (visibleObjects.Count > 0)
            {

                foreach (GameObject visible in visibleObjects)
                {
                    if (Vector3.Distance(origin, visible.transform.position) < closestDist)
                    {
                        closestVisibleCandidate = visible;
                        closestDist = Vector3.Distance(origin, visible.transform.position);
                    }

                }
                return closestVisibleCandidate;
            }

            return null;
        }
    }
}
