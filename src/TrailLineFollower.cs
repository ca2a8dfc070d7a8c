/*
 * Moves the object onto its target's x and y each LateUpdate, keeping its own z. The target
 * defaults to the Player-tagged object, and objects named trail-MrPukeman sit 10 units higher.
 */
using UnityEngine;

public class TrailLineFollower : MonoBehaviour
{
    public Transform targetToFollow;
    float offset;

    void Start()
    {
        if (!targetToFollow && GameObject.FindWithTag("Player"))
            targetToFollow = GameObject.FindWithTag("Player").transform;

        offset = name.StartsWith("trail-MrPukeman") ? 10 : 0;
    }
    void LateUpdate()
    {
        if(targetToFollow)
            transform.position = new Vector3(targetToFollow.position.x, targetToFollow.position.y + offset, transform.position.z);
    }
}
