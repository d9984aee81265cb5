/*
 * Deactivates, without destroying, any object whose collider enters this object's trigger.
 */
using UnityEngine;

public class ItemDestroyZone : MonoBehaviour {

    void OnTriggerEnter(Collider col)
    {
        col.gameObject.SetActive(false);
    }

}
