/*
 * Draws a trail behind the player with the attached LineRenderer, keeping its points in step with
 * the positions list. The last point follows the player each LateUpdate. AddPoint freezes that end
 * as a fixed corner and starts a new moving end. The oldest point is dropped once it lags
 * MaxDistanceFromPlayer or more behind on x.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomLineRenderer : MonoBehaviour
{
    public float maxDistanceFromPlayer;

    Transform player;
    LineRenderer rend;
    public List<Vector3> positions = new List<Vector3>();

    void Start()
    {
        rend = GetComponent<LineRenderer>();
        player = GameObject.FindWithTag("Player").transform;

        AddPoint();
        AddPoint();
    }

    void LateUpdate()
    {
        if (player && positions.Count > 1)
        {
            // Only one point is dropped per frame, so a trail that is far behind shrinks over
            // several frames.
            if (Mathf.Abs(player.position.x - positions[0].x) >= maxDistanceFromPlayer)
                RemoveFirstPoint();

            positions[positions.Count - 1] = player.position + Vector3.forward;
            rend.SetPosition(positions.Count - 1, positions[positions.Count - 1]);
        }
    }

    public void AddPoint()
    {
        // Lets AddPoint work when it is called before Start has filled these fields.
        if (!player || !rend)
        {
            player = GameObject.FindWithTag("Player").transform;
            rend = GetComponent<LineRenderer>();
        }

        if(positions.Count > 1)
            positions[positions.Count - 1] = player.position + Vector3.forward;

        positions.Add(player.position + Vector3.forward);

        rend.positionCount = positions.Count;
        rend.SetPositions(positions.ToArray());
    }

    void RemoveFirstPoint()
    {
        positions.RemoveAt(0);

        rend.positionCount = positions.Count;
        rend.SetPositions(positions.ToArray());
    }
}
