// The whole of src/ runs on the engine stand-in (issue 3): a village NPC walks between its waypoints
// through FSMBase and MoveUtill.
using UnityEngine;
using Xunit;

public class NpcPatrolTests
{
    /// <summary>
    /// Only an Idle that follows a Patrol counts as a stop, which is what the patrolled flag below
    /// tracks. So the NPC's starting Idle and repeated Idle frames at one stop are counted once
    /// each.
    /// </summary>
    [Fact]
    public void AnNpcWalksFromWaypointToWaypoint()
    {
        GameHost.NewEngine();
        GameObject player = new GameObject("Player");
        player.tag = "Player";
        // The tagged player sits at (100, 0, 100), about 141 units from the waypoints' parent, far
        // outside the 6-unit patrol area.
        player.transform.position = new Vector3(100f, 0f, 100f);

        GameObject village = GameHost.SceneRoot("Village");
        GameObject ways = GameHost.Child(village, "WayPoints");
        // The parent stays at the origin and A and B sit 6 units out on x and z, about 8.49 apart.
        // The parent itself is also a valid stop, because GetComponentsInChildren<Transform> below
        // includes it.
        ways.transform.position = new Vector3(0f, 0f, 0f);
        GameHost.Child(ways, "A").transform.position = new Vector3(6f, 0f, 0f);
        GameHost.Child(ways, "B").transform.position = new Vector3(0f, 0f, 6f);
        GameObject npc = GameHost.Child(village, "William");
        npc.AddComponent<CharacterController>();
        Animation anim = npc.AddComponent<Animation>();
        NPCFSM fsm = npc.AddComponent<NPCFSM>();
        // The FSM gets the parent transform, not a single waypoint; the points are its children.
        fsm.wayPoint = ways.transform;
        fsm.moveSpeed = 3f;
        fsm.turnSpeed = 360f;
        fsm.restTime = 0.5f;
        village.SetActive(true);

        int arrivals = 0;
        Vector3 last = npc.transform.position;
        bool patrolled = false;
        // 1500 single frames give the walk time for several legs at 3 units a second with 0.5 s
        // rests.
        for (int i = 0; i < 1500; i++)
        {
            GameHost.Frames(1);
            if (fsm.state == CharacterState.Patrol) patrolled = true;
            if (patrolled && fsm.state == CharacterState.Idle)
            {
                patrolled = false;
                Vector3 p = npc.transform.position;
                bool atWaypoint = false;
                foreach (Transform w in ways.GetComponentsInChildren<Transform>())
                    if (Vector3.Distance(p, w.position) < 0.01f) atWaypoint = true;
                Assert.True(atWaypoint, "stopped at " + p);
                // A stop counts as an arrival only if it differs from the previous one. Two Idles
                // at the same waypoint therefore count once, and at least two distinct stops mean
                // the NPC really moved between points.
                if (p != last) arrivals++;
                last = p;
            }
        }

        Assert.True(arrivals >= 2);
        Assert.Contains("Patrol", anim.played);
        Assert.Contains("Idle", anim.played);
        Assert.Empty(EngineLoop.exceptions);
    }
}
