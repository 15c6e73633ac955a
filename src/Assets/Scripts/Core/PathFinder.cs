using UnityEngine;
using System.Collections.Generic;
using System;

//The actual pathfinding algorithm which runs on the arrays which prveiously where
//discovered by the pathsystem class
//It stores the path using reverse traversal on the nodes given.
namespace PathFinder
{
    public static class Pathfinder
    {
        static GameObject CurrentNode;

        static List<GameObject> openList = new List<GameObject>();
        static List<GameObject> closedList = new List<GameObject>();
        static List<GameObject> shortestPath = new List<GameObject>();

        public static List<GameObject> FindPath(GameObject start, GameObject end)
        {
            openList.Clear();
            closedList.Clear();
            //return an empty path
            List<GameObject> path = new List<GameObject>();
            
            //bool that checks to see if the path has been found
            bool FinalPathfound = false;
            //we need this
            if (start == null || end == null)
                return null;
            //set up the parent and f cost for the starting node
            start.GetComponent<PathNode>().Parent = start;
            start.GetComponent<PathNode>().CalculateF(end);
            //add the start node to the open list
            openList.Add(start);
           
            int loopIteration = 0;
             while (FinalPathfound != true && loopIteration < 99)
            {
                loopIteration++;
                 CurrentNode = GetNodeWithLowestF();         
                //add the current node to the closedList
                closedList.Add(CurrentNode);

                //REMOVE THE CURRENT NODE FROM THE OPENLIST
                openList.Remove(CurrentNode);

                foreach (GameObject visible in CurrentNode.GetComponent<PathNode>().visibleObjects)
                {
                    if(!closedList.Contains(visible))
                    {
                        if (!openList.Contains(visible))
                        {
                            
                            //update the parent , G, H and F if the visible node isnt in the openlist
                            SetNewParentAndCalculateFGH(visible, CurrentNode, start, end);

                            //Add this node to the openList
                            openList.Add(visible);
                          

                        
                        }else if(openList.Contains(visible))
                        {

                            //check to see if the G cost of the current node is cheaper than the g cost of one of the visible node objects
                            //if that is the case, update the current node to be the new parent, G cost and Calculate F
                            GameObject nodeWithLowestG = FindVisibleNodeWithLowestG(visible.GetComponent<PathNode>().visibleObjects);
                            if (nodeWithLowestG != null)
                            {
                                SetNewParentAndCalculateFGH(visible, nodeWithLowestG, start, end);
                            }
                           
                        }
                    }
                
                }

                if (DoesObjectExistInlist(end, closedList))
                {
                    FinalPathfound = true;
                    foreach (GameObject pathnode in StoreBestPath(start, end))
                    {
                        path.Add(pathnode);
                    }
                    return path;
                }
                //this algorithm is stuck and needs to be terminated
                if (openList.Count == 0)
                {
                    return null;
                }




                //repeat steps until the final bath has been found
            }

            return null;
        }
        static void SetNewParentAndCalculateFGH(GameObject node, GameObject newParent, GameObject start, GameObject end)
        {
            node.GetComponent<PathNode>().SetNewParent(newParent);
            node.GetComponent<PathNode>().G = CalculateG(start, node);
            node.GetComponent<PathNode>().CalculateF(end);

        }
        static void clearLists()
        {
            openList.Clear();
            closedList.Clear();
        }
        static GameObject GetNodeWithLowestF()
        {

            int currentLowestFIndex = 0;
            float lowestFVal = Mathf.Infinity;
            for (int i = 0; i < openList.Count; i++)
            {
                if (openList[i].GetComponent<PathNode>().F < lowestFVal)
                {
                    lowestFVal = openList[i].GetComponent<PathNode>().F;
                    currentLowestFIndex = i;
                }
            }

            return openList[currentLowestFIndex];
        }

        static GameObject FindVisibleNodeWithLowestG(List<GameObject> visibleObjects)
        {
            int currentLowestFIndex = 0;
            float lowestGVal = Mathf.Infinity;
            bool passedExitCond = false;
            for (int i = 0; i < visibleObjects.Count; i++)
            {
                if (visibleObjects[i].GetComponent<PathNode>().G < lowestGVal && closedList.Contains(visibleObjects[i]))
                {
                    if (visibleObjects[i].GetComponent<PathNode>().G != 0)
                    {
                        lowestGVal = visibleObjects[i].GetComponent<PathNode>().G;
                        currentLowestFIndex = i;
                        passedExitCond = true;
                    }

                }
            }

            if (passedExitCond == false)
            {
                return null;
            }

            return visibleObjects[currentLowestFIndex];
        }

        static bool DoesObjectExistInlist(GameObject objectToCheck, List<GameObject> visibleobjects)
        {

            foreach (GameObject compareToVisible in visibleobjects)
            {
                if (objectToCheck == compareToVisible)
                {

                    return true;
                }

            }
            return false;
        }


        static float CalculateG(GameObject start, GameObject CurrentNode)
        {
            float G = 0;
            float tempDistance = 0;
            bool FoundGStart = false;
            while (!FoundGStart)
            {
                tempDistance = Vector3.Distance(CurrentNode.transform.position, CurrentNode.GetComponent<PathNode>().Parent.transform.position);
                G = G + tempDistance;
                CurrentNode = CurrentNode.GetComponent<PathNode>().Parent;
                if (CurrentNode == start)
                {
                    FoundGStart = true;
                }


            }
            FoundGStart = false;
            return G;
        }

       

        static List<GameObject> StoreBestPath(GameObject beginning, GameObject End)
        {
            
            GameObject dest = End;
            shortestPath.Clear();
            bool mathcesStartingPoint = false;
            while (!mathcesStartingPoint)
            {

                 
                    shortestPath.Add(dest);
                   dest = dest.GetComponent<PathNode>().Parent;
                if (dest == beginning)
                    {
                        mathcesStartingPoint = true;
                    }
                
            }
         
            //Add the beginningnode
            shortestPath.Add(beginning);
            return shortestPath;

        }

    }
}
