/*
 * Checks Line, which moves a cursor, CurPos, along node objects set on the x axis, one
 * MoveToNextNode step per call. Make builds the nodes, sets the mode and puts the cursor on the
 * first node. Walk steps repeatedly and returns the largest x reached, so a test can tell that the
 * far end was touched even after the cursor turned back. The stop, finish, end and begain flags
 * show which ends were reached and whether movement halted.
 */
using UnityEngine;
using Xunit;

public class LineTests : GameTest
{
    static Line Make(Line.Mode mode, params float[] xs)
    {
        Scenes.Begin("Line");
        GameObject[] nodes = new GameObject[xs.Length];
        for (int i = 0; i < xs.Length; i++)
        {
            nodes[i] = Scenes.Make("Node", null, new Vector3(xs[i], 0, 0));
        }
        Line line = new Line(nodes);
        line.mode = mode;
        line.CurPos = line.NodeList[0];
        return line;
    }

    static float Walk(Line line, int steps)
    {
        float max = line.CurPos.x;
        for (int i = 0; i < steps; i++)
        {
            max = Mathf.Max(max, line.MoveToNextNode().x);
        }
        return max;
    }

    [Fact]
    public void OnceWalkStopsForGoodAtLastNode()
    {
        Line line = Make(Line.Mode.Once, 0, 1, 2);
        // At the base 0.03 per step, the 2-unit line needs about 67 steps, so 100 steps reach the
        // end. After Resume, further steps still do not move the cursor.
        Walk(line, 100);
        Assert.True(line.stop && line.finish && line.end);
        Assert.InRange(line.CurPos.x, 1.95f, 2f);
        line.Resume();
        Walk(line, 100);
        Assert.InRange(line.CurPos.x, 1.95f, 2f);
    }

    [Fact]
    public void PingPangWalksToEndBackToStartAndStops()
    {
        Line line = Make(Line.Mode.PingPang, 0, 1, 2);
        // 300 steps cover the roughly 134 needed to go out and back, leaving the cursor near x =
        // 0.
        float max = Walk(line, 300);
        Assert.InRange(max, 1.95f, 2f);
        Assert.True(line.stop && line.finish && line.end && line.begain);
        Assert.InRange(line.CurPos.x, 0f, 0.05f);
    }

    [Fact]
    public void LoopTurnsBackAtEndAndGoesOnPastStart()
    {
        Line line = Make(Line.Mode.Loop, 0, 1, 2);
        // 140 steps at 0.03: about 67 to reach x = 2, 67 back to x = 0, then about 6 more forward.
        // That leaves x near 0.18 without stopping.
        float max = Walk(line, 140);
        Assert.InRange(max, 1.95f, 2f);
        Assert.True(line.begain && line.end);
        Assert.False(line.stop || line.finish);
        Assert.InRange(line.CurPos.x, 0.1f, 0.3f);
    }

    [Fact]
    public void GetClosedNodeReturnsClosestNodeOnSideOfNearerEnd()
    {
        // With nodes at x = 0 to 9, at 6.4 the nearer end is node 9, so the answer is 7 although 6
        // is closer. At 2.6 the nearer end is node 0, giving 2 rather than 3.
        Line line = Make(Line.Mode.Once, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9);
        line.CurPos = new Vector3(6.9f, 0, 0);
        Assert.Equal(7, line.GetClosedNode());
        line.CurPos = new Vector3(6.4f, 0, 0);
        Assert.Equal(7, line.GetClosedNode());
        line.CurPos = new Vector3(2.6f, 0, 0);
        Assert.Equal(2, line.GetClosedNode());
    }

    [Fact]
    public void GetClosestEndNodeStepsInwardPastBlockedNodes()
    {
        Line line = Make(Line.Mode.Loop, 0, 1, 2, 3, 4);
        // The wall at (4, 0, 2) lies on the straight path from (4, 0, 4) to end node 4 at (4, 0,
        // 0), so from there the choice steps inward to node 3. From (0, 0, 4) end node 0 is open.
        Scenes.Make<SphereCollider>("Wall", null, new Vector3(4, 0, 2)).radius = 0.3f;
        Scenes.Wake();
        line.GetClosestEndNode(new Vector3(0, 0, 4));
        Assert.Equal(0, line.NextNode);
        line.GetClosestEndNode(new Vector3(4, 0, 4));
        Assert.Equal(3, line.NextNode);
        line.CurPos = new Vector3(4, 0, 4);
        while (line.NextNode == 3)
        {
            line.MoveToNextNode();
        }
        Assert.Equal(2, line.NextNode);
        Scenes.Make<SphereCollider>("Hill", null, new Vector3(2, 0, 7)).radius = 4f;
        line.GetClosestEndNode(new Vector3(2, 0, 12));
        Assert.Equal(4, line.NextNode);
    }

    [Fact]
    public void StopHoldsCursorAndResumeReleasesIt()
    {
        Line line = Make(Line.Mode.Loop, 0, 1, 2);
        // Stop pins the cursor at x = 0. After Resume one step moves it by 0.03.
        line.Stop();
        Assert.Equal(0f, line.MoveToNextNode().x);
        line.Resume();
        Assert.Equal(0.03f, line.MoveToNextNode().x, 4);
    }

    [Fact]
    public void ResetPosRestartsStoppedHeadingForwardAtBaseSpeed()
    {
        Line line = Make(Line.Mode.PingPang, 0, 1, 2);
        // maxDistanceDelta is doubled so the test can see ResetPos restore the base 0.03.
        line.maxDistanceDelta = 0.06f;
        Walk(line, 200);
        Assert.True(line.finish);
        line.Resume();
        line.ResetPos();
        Assert.True(line.stop);
        Assert.False(line.finish || line.begain);
        Assert.Equal(1, line.NextNode);
        Assert.Equal(0.03f, line.maxDistanceDelta);
        line.CurPos = line.NodeList[0];
        line.Resume();
        while (line.NextNode == 1)
        {
            line.MoveToNextNode();
        }
        Assert.Equal(2, line.NextNode);
    }
}
