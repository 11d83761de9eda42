/*
 * Moves a point along a fixed list of node positions by a fixed step per call. At each end, Mode
 * decides whether to stop or turn back. Callers read CurPos after MoveToNextNode and can pause and
 * restart it with Stop and Resume. GetClosedNode and GetClosestEndNode let a caller rejoin the
 * path from an arbitrary position. The flags end, begain and finish record which ends were
 * reached.
 */
using System.Collections.Generic;
using UnityEngine;
public class Line
{
    public enum Mode
    {
        Once,
        PingPang,
        Loop,
    }
    public Mode mode;
    public bool stop;
    public List<Vector3> NodeList;
    public bool begain = true;
    public int NextNode;
    private int direction = 1;
    public Vector3 CurPos;
    public bool end;
    public bool finish;
    /// <summary>
    /// Distance per MoveToNextNode call, not per second; 50 calls at 0.03 cover 1.5 units.
    /// </summary>
    public float maxDistanceDelta = 0.03f;

    public Line(GameObject[] nodes)
    {
        NodeList = new List<Vector3>();
        foreach (var node in nodes)
        {
            NodeList.Add(node.transform.position);
        }
        // Movement first heads for the second node; CurPos is not set here and keeps its default
        // until a caller assigns it.
        NextNode = 1;
        begain = false;
    }

    public Vector3 MoveToNextNode()
    {
        if (stop)
            return CurPos;
        CurPos = Vector3.MoveTowards(CurPos, NodeList[NextNode], maxDistanceDelta);
        // The target advances once CurPos is within one step of the current node.
        if (Vector3.Distance(CurPos, NodeList[NextNode]) < maxDistanceDelta)
        {
            GetNexNode();
        }
        return CurPos;
    }

    private void GetNexNode()
    {
        // With three nodes, PingPang visits 1, 2, 1, 0 and then stops; Loop turns at both ends, 1,
        // 2, 1, 0, 1 and so on; Once stops after reaching 2.
        if (NextNode == NodeList.Count - 1)
        {
            end = true;
            switch (mode)
            {
                case Mode.Once:
                    stop = true;
                    finish = true;
                    break;
                case Mode.PingPang:
                case Mode.Loop:
                    direction = -1;
                    NextNode += direction;
                    break;
            }
        }
        else if (NextNode == 0)
        {
            begain = true;
            switch (mode)
            {
                case Mode.PingPang:
                    stop = true;
                    finish = true;
                    break;
                case Mode.Loop:
                case Mode.Once:
                    direction = 1;
                    NextNode += direction;
                    break;
            }
        }
        else
            NextNode += direction;
    }

    /// <summary>
    /// Starts from whichever end node is nearer to CurPos, with a tie going to node 0, and returns
    /// the nearest node on that same side.
    /// </summary>
    public int GetClosedNode()
    {
        var tMaxDistance = 0f;
        var tMinNodeIndex = Vector3.Distance(CurPos, NodeList[0]) > Vector3.Distance(CurPos, NodeList[NodeList.Count - 1]) ? NodeList.Count - 1 : 0;
        int result = tMinNodeIndex;
        tMaxDistance = Vector3.Distance(CurPos, NodeList[tMinNodeIndex]);
        for (int i = 0; i < NodeList.Count; i++)
        {
            // Only nodes lying on the same side as that end (positive dot product) and nearer than
            // the closest so far replace it.
            if (Vector3.Dot(NodeList[tMinNodeIndex] - CurPos, NodeList[i] - CurPos) > 0 && Vector3.Distance(CurPos, NodeList[i]) < tMaxDistance)
            {
                tMaxDistance = Vector3.Distance(CurPos, NodeList[i]);
                result = i;
            }
        }
        return result;
    }

    /// <summary>
    /// Sets NextNode and direction to enter the path from pos at its nearer end and head toward the
    /// other end; a tie goes to node 0.
    /// </summary>
    public void GetClosestEndNode(Vector3 pos)
    {
        int index;
        if (Vector3.Distance(pos, NodeList[0]) > Vector3.Distance(pos, NodeList[NodeList.Count - 1]))
        {
            index = NodeList.Count - 1;
            direction = -1;
        }
        else
        {
            index = 0;
            direction = 1;
        }
        // Steps inward from the nearer end until a node is reachable without a physics hit; if
        // every node is blocked it stops at the far end.
        while (index != (direction > 0 ? NodeList.Count - 1 : 0) && Physics.Raycast(pos, NodeList[index] - pos, Vector3.Distance(pos, NodeList[index])))
        {
            index += direction;
        }
        NextNode = index;
    }

    public void Stop()
    {
        stop = true;
    }

    public void Resume()
    {
        stop = false;
    }

    /// <summary>
    /// Leaves the line stopped until Resume and heading for node 1; CurPos and end keep their
    /// values.
    /// </summary>
    internal void ResetPos()
    {
        NextNode = 1;
        stop = true;
        begain = false;
        finish = false;
        direction = 1;
        maxDistanceDelta = 0.03f;
    }
}
