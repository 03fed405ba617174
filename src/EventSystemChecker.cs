/*
 * Creates the assigned EventSystem prefab after the first frame ends, but only if the loaded
 * scenes do not already contain an EventSystem, so UI input works without a duplicate.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class EventSystemChecker : MonoBehaviour
{
    public GameObject eventSystem;

    private IEnumerator Start()
    {
        yield return new WaitForEndOfFrame(); // Short wait because it can take a couple of frames for a scene to load in additively
        if (!FindObjectOfType<EventSystem>())
        {
            Instantiate(eventSystem); // Instantiate a default EventSystem in the scene if one doesn't already exist.
        }
    }
}
