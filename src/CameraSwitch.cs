/*
 * Cycles through a fixed array of GameObjects, keeping exactly one active after each switch and
 * showing that object's name in a UI Text. The array order is the switching order, and
 * m_CurrentActiveObject records which entry is active.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script disables and enables gameObjects provided to it - i.e. cameras.
/// If you're understanding what is happening, adding more cameras and code for them should be straightforward.
/// </summary>
public class CameraSwitch : MonoBehaviour
{
    public GameObject[] objects;                // The objects to turn on.
    public Text text;                           // The text.

    /// <summary>
    /// Starts at 0, so OnEnable shows the first object's name; the objects' initial active states
    /// still come from the scene, not from this script.
    /// </summary>
    private int m_CurrentActiveObject;          // The array index of the current active object.

    private void OnEnable()
    {
        text.text = objects[m_CurrentActiveObject].name;
    }

    /// <summary>
    /// With three objects, pressing next from index 2 gives 0, and from 0 gives 1.
    /// </summary>
    public void NextCamera()
    {
        // Set the current active camera to n + 1, if n == length, loop (n = 0).
        int newCameraNumber = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;
        // Loop through our cameras array and set all inactive, except the new one we want.
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(i == newCameraNumber);
        }
        m_CurrentActiveObject = newCameraNumber;

        text.text = objects[m_CurrentActiveObject].name;
    }
}
