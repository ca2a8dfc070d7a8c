/*
 * Moves this object each frame so its x stays cameraOffset units from the target's x, leaving y
 * and z unchanged. Instance holds the most recently awakened copy.
 */
using UnityEngine;

public class PlayerFollow : MonoBehaviour
{
    [SerializeField] float cameraOffset;

    Vector3 currentVel;
    [SerializeField] public Transform target;

    #region Initialization
    public static PlayerFollow Instance { get; set; }

    void Awake()
    {
        Instance = this;
    }

    #endregion

    void Update()
    {
        CamMovement();
    }

    public void CamMovement()
    {
        // With no target assigned, the object stays where it is.
        if (target)
        {
            // Update position X
            Vector3 newPosition = transform.position;          
            newPosition.x = target.position.x + cameraOffset;
            transform.position = newPosition;
        }
    }
}
