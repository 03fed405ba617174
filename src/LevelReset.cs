/*
 * Reloads the currently loaded scene asynchronously whenever a pointer click reaches this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelReset : MonoBehaviour, IPointerClickHandler  // Attach to a game object
{
    public void OnPointerClick(PointerEventData data)
    {
        Application.LoadLevelAsync(Application.loadedLevelName);
    }

    void Update()
    {
    }
}
