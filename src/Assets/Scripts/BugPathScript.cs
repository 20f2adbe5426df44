/*
 * Holds the maze as a graph of waypoints and chooses where a bug goes next. The static dictionary
 * maps each waypoint to the waypoints reachable from it in one straight run, and every listed
 * neighbour shares an x or a y with its key. BugGetEndPoint picks a random neighbour of the bug's
 * current waypoint, then uses BugFindPlayer to change that choice: toward the player normally, and
 * away from the player's line during supper time. BugScript calls it each time a bug reaches a
 * waypoint.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BugPathScript : MonoBehaviour
{
    /// <summary>
    /// The dictionary is static, so all bugs share one graph. Keys are found with Vector3's exact
    /// component equality, so a bug must stand precisely on one of these coordinates.
    /// </summary>
    private static Dictionary<Vector3, Vector3[]> mapPoint = new Dictionary<Vector3, Vector3[]>();

    private void Awake()
    {
        // The first Awake fills the table and every later one returns here. Without this check a
        // second bug would call Add with keys already present, and Dictionary.Add throws on a
        // duplicate key.
        if (mapPoint.Count > 0) {
            return;
        }
        // Each entry is a waypoint followed by its neighbours. Points with a single neighbour,
        // such as (-1.5, 1.5) and (0.5, 1.5), are dead ends that a bug can only leave the way it
        // came.
        mapPoint.Add(new Vector3(-7.5f, 7.5f, 0f), new Vector3[] { new Vector3(-2.5f, 7.5f, 0f), new Vector3(-7.5f, 2.5f, 0f) });
        mapPoint.Add(new Vector3(-2.5f, 7.5f, 0f), new Vector3[] { new Vector3(-7.5f, 7.5f, 0f), new Vector3(-2.5f, 5.5f, 0f), new Vector3(1.5f, 7.5f, 0f) });
        // The two-argument Vector3 constructor sets z to 0, so this neighbour equals the key
        // (-2.5, 7.5, 0).
        mapPoint.Add(new Vector3(1.5f, 7.5f, 0f), new Vector3[] { new Vector3(-2.5f, 7.5f), new Vector3(1.5f, 5.5f, 0f), new Vector3(6.5f, 7.5f, 0f) });
        mapPoint.Add(new Vector3(6.5f, 7.5f, 0f), new Vector3[] { new Vector3(1.5f, 7.5f, 0f), new Vector3(6.5f, 2.5f, 0f) });
        mapPoint.Add(new Vector3(-5.5f, 5.5f, 0f), new Vector3[] { new Vector3(-2.5f, 5.5f, 0f), new Vector3(-5.5f, 2.5f, 0f) });
        mapPoint.Add(new Vector3(-2.5f, 5.5f, 0f), new Vector3[] { new Vector3(-2.5f, 7.5f, 0f), new Vector3(-5.5f, 5.5f, 0f), new Vector3(-0.5f, 5.5f, 0f) });
        mapPoint.Add(new Vector3(-0.5f, 5.5f, 0f), new Vector3[] { new Vector3(-2.5f, 5.5f, 0f), new Vector3(1.5f, 5.5f, 0f), new Vector3(-0.5f, 3.5f, 0f) });
        mapPoint.Add(new Vector3(1.5f, 5.5f, 0f), new Vector3[] { new Vector3(-0.5f, 5.5f, 0f), new Vector3(1.5f, 7.5f, 0f), new Vector3(4.5f, 5.5f, 0f) });
        mapPoint.Add(new Vector3(4.5f, 5.5f, 0f), new Vector3[] { new Vector3(1.5f, 5.5f, 0f), new Vector3(4.5f, 2.5f, 0f) });
        mapPoint.Add(new Vector3(-3.5f, 3.5f, 0f), new Vector3[] { new Vector3(-0.5f, 3.5f, 0f), new Vector3(-3.5f, -0.5f, 0f) });
        mapPoint.Add(new Vector3(-0.5f, 3.5f, 0f), new Vector3[] { new Vector3(-0.5f, 5.5f, 0f), new Vector3(-3.5f, 3.5f, 0f), new Vector3(2.5f, 3.5f, 0f), new Vector3(-0.5f, 1.5f, 0f) });
        mapPoint.Add(new Vector3(2.5f, 3.5f, 0f), new Vector3[] { new Vector3(-0.5f, 3.5f, 0f), new Vector3(2.5f, -0.5f, 0f) });
        mapPoint.Add(new Vector3(-7.5f, 2.5f, 0f), new Vector3[] { new Vector3(-7.5f, 7.5f, 0f), new Vector3(-5.5f, 2.5f, 0f), new Vector3(-7.5f, -2.5f, 0f) });
        mapPoint.Add(new Vector3(-5.5f, 2.5f, 0f), new Vector3[] { new Vector3(-5.5f, 5.5f, 0f), new Vector3(-7.5f, 2.5f, 0f), new Vector3(-5.5f, -0.5f, 0f) });
        mapPoint.Add(new Vector3(4.5f, 2.5f, 0f), new Vector3[] { new Vector3(4.5f, 5.5f, 0f), new Vector3(6.5f, 2.5f, 0f), new Vector3(4.5f, -0.5f, 0f) });
        mapPoint.Add(new Vector3(6.5f, 2.5f, 0f), new Vector3[] { new Vector3(6.5f, 7.5f, 0f), new Vector3(4.5f, 2.5f, 0f), new Vector3(6.5f, -2.5f, 0f) });
        mapPoint.Add(new Vector3(-1.5f, 1.5f, 0f), new Vector3[] { new Vector3(-0.5f, 1.5f, 0f) });
        mapPoint.Add(new Vector3(-0.5f, 1.5f, 0f), new Vector3[] { new Vector3(-0.5f, 3.5f, 0f), new Vector3(-1.5f, 1.5f, 0f), new Vector3(0.5f, 1.5f, 0f) });
        mapPoint.Add(new Vector3(0.5f, 1.5f, 0f), new Vector3[] { new Vector3(-0.5f, 1.5f, 0f) });
        mapPoint.Add(new Vector3(-5.5f, -0.5f, 0f), new Vector3[] { new Vector3(-5.5f, 2.5f, 0f), new Vector3(-3.5f, -0.5f, 0f), new Vector3(-5.5f, -2.5f, 0f) });
        mapPoint.Add(new Vector3(-3.5f, -0.5f, 0f), new Vector3[] { new Vector3(-3.5f, 3.5f, 0f), new Vector3(-5.5f, -0.5f, 0f), new Vector3(-0.5f, -0.5f, 0f) });
        mapPoint.Add(new Vector3(-0.5f, -0.5f, 0f), new Vector3[] { new Vector3(-3.5f, -0.5f, 0f), new Vector3(2.5f, -0.5f, 0f), new Vector3(-0.5f, -2.5f, 0f) });
        mapPoint.Add(new Vector3(2.5f, -0.5f, 0f), new Vector3[] { new Vector3(2.5f, 3.5f, 0f), new Vector3(-0.5f, -0.5f, 0f), new Vector3(4.5f, -0.5f, 0f) });
        mapPoint.Add(new Vector3(4.5f, -0.5f, 0f), new Vector3[] { new Vector3(4.5f, 2.5f, 0f), new Vector3(2.5f, -0.5f, 0f), new Vector3(4.5f, -2.5f, 0f) });
        mapPoint.Add(new Vector3(-7.5f, -2.5f, 0f), new Vector3[] { new Vector3(-7.5f, 2.5f, 0f), new Vector3(-5.5f, -2.5f, 0f), new Vector3(-7.5f, -4.5f, 0f) });
        mapPoint.Add(new Vector3(-5.5f, -2.5f, 0f), new Vector3[] { new Vector3(-5.5f, -0.5f, 0f), new Vector3(-7.5f, -2.5f, 0f), new Vector3(-0.5f, -2.5f, 0f) });
        mapPoint.Add(new Vector3(-0.5f, -2.5f, 0f), new Vector3[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(-5.5f, -2.5f, 0f), new Vector3(4.5f, -2.5f, 0f), new Vector3(-0.5f, -4.5f, 0f) });
        mapPoint.Add(new Vector3(4.5f, -2.5f, 0f), new Vector3[] { new Vector3(4.5f, -0.5f, 0f), new Vector3(-0.5f, -2.5f, 0f), new Vector3(6.5f, -2.5f, 0f) });
        mapPoint.Add(new Vector3(6.5f, -2.5f, 0f), new Vector3[] { new Vector3(6.5f, 2.5f, 0f), new Vector3(4.5f, -2.5f, 0f), new Vector3(6.5f, -4.5f, 0f) });
        mapPoint.Add(new Vector3(-7.5f, -4.5f, 0f), new Vector3[] { new Vector3(-7.5f, -2.5f, 0f), new Vector3(-0.5f, -4.5f, 0f), new Vector3(-7.5f, -6.5f, 0f) });
        mapPoint.Add(new Vector3(-0.5f, -4.5f, 0f), new Vector3[] { new Vector3(-0.5f, -2.5f, 0f), new Vector3(-7.5f, -4.5f, 0f), new Vector3(6.5f, -4.5f, 0f), new Vector3(-0.5f, -6.5f, 0f) });
        mapPoint.Add(new Vector3(6.5f, -4.5f, 0f), new Vector3[] { new Vector3(6.5f, -2.5f, 0f), new Vector3(-0.5f, -4.5f, 0f), new Vector3(6.5f, -6.5f, 0f) });
        mapPoint.Add(new Vector3(-7.5f, -6.5f, 0f), new Vector3[] { new Vector3(-7.5f, -4.5f, 0f), new Vector3(-0.5f, -6.5f, 0f) });
        mapPoint.Add(new Vector3(-0.5f, -6.5f, 0f), new Vector3[] { new Vector3(-0.5f, -4.5f, 0f), new Vector3(-7.5f, -6.5f, 0f), new Vector3(6.5f, -6.5f, 0f) });
        mapPoint.Add(new Vector3(6.5f, -6.5f, 0f), new Vector3[] { new Vector3(6.5f, -4.5f, 0f), new Vector3(-0.5f, -6.5f, 0f) });
    }

    // Update is called once per frame
    private void Update()
    {
        
    }      

    // Start is called before the first frame update
    private void Start()
    {
        
    }

    /// <summary>
    /// Returns the index of the neighbour that lies on the player's row or column (within half a
    /// unit) and is closest to the player along that line, or -1 when none is aligned. From (-2.5,
    /// 7.5) with the player at (0, 7.4): (-7.5, 7.5) is on the row at distance 7.5, (-2.5, 5.5) is
    /// skipped, and (1.5, 7.5) is on the row at 1.5, so index 2 wins.
    /// </summary>
    private int BugFindPlayer(Vector3[] end_points, Vector3 playerPosition)
    {
        int end_index = -1;
        float distance = 90.0f;
        float distance_temp = 0.0f;
        int end_points_length = end_points.Length;
        for (int i = 0; i < end_points_length; ++i)
        {
            Vector3 point = end_points[i];
            // The column test runs first, so a neighbour aligned on both axes is measured by its y
            // gap.
            if (Mathf.Abs(point.x - playerPosition.x) < 0.5f)
            {
                distance_temp = Mathf.Abs(point.y - playerPosition.y);
                if (distance_temp < distance)
                {
                    distance = distance_temp;
                    end_index = i;
                }
            }
            else if(Mathf.Abs(point.y - playerPosition.y) < 0.5f)
            {
                distance_temp = Mathf.Abs(point.x - playerPosition.x);
                if (distance_temp < distance)
                {
                    distance = distance_temp;
                    end_index = i;
                }
            }
        }
        return end_index;
    }

    /// <summary>
    /// Returns the next waypoint for a bug at startPoint. A playerPosition equal to Vector3.back
    /// means there is no player, which is what GameRuleScript.GetPlayerPosition reports once the
    /// player is destroyed.
    /// </summary>
    public Vector3 BugGetEndPoint(Vector3 startPoint, Vector3 playerPosition, bool playerIsSupper)
    {
        // An unknown start point is logged and returned unchanged, so BugScript sees start equal
        // to end and asks again on its next frame.
        if (!mapPoint.ContainsKey(startPoint))
        {
            Debug.LogError("目标点非法!"+startPoint.ToString());
            return startPoint;
        }
        Vector3[] end_points = mapPoint[startPoint];
        // The int overload of Random.Range excludes the upper bound, giving an index from 0 to
        // Length - 1.
        int end_index = UnityEngine.Random.Range(0, end_points.Length);
        if (playerPosition != Vector3.back)
        {
            int player_index = BugFindPlayer(end_points, playerPosition);
            if (player_index != -1)
            {
                // Outside supper time the bug heads toward the aligned neighbour, overriding the
                // random pick.
                if (!playerIsSupper)
                {
                    end_index = player_index;
                }
                else if (end_index == player_index)
                {
                    // During supper time, only a random pick that matches the player's line is
                    // shifted to the next neighbour. With three neighbours index 2 becomes 0, and
                    // for a dead end (0 + 1) % 1 leaves index 0.
                    end_index = (end_index + 1) % end_points.Length;
                }
            }
        }
        return end_points[end_index];
    }
}
