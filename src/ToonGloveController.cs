/*
 * Detaches the object from its parent, places it at pos in world space, and deactivates it three
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToonGloveController : MonoBehaviour
{
    public Vector2 pos;

    void Start(){
        transform.parent = null;

        transform.position = pos;

        StartCoroutine(DisableObject());
    }

    IEnumerator DisableObject() {
        yield return new WaitForSeconds(3f);

        gameObject.SetActive(false);
    }
}
