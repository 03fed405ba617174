/*
 * Gives UI buttons two actions: load a scene by name after closing the pause menu found among this
 * object's children, or open a URL.
 */
using UnityEngine;

public class SceneAndURLLoader : MonoBehaviour
{
    private PauseMenu m_PauseMenu;

    private void Awake()
    {
        // Attempt to find pause menu component in children.
        m_PauseMenu = GetComponentInChildren<PauseMenu>();
    }

    /// <summary>
    /// m_PauseMenu is set only in Awake from this object's children, so a PauseMenu must exist
    /// below this object before a scene load is requested.
    /// </summary>
    public void SceneLoad(string sceneName)
    {
        // Turn off the menu as this could be called from a button in there.
        m_PauseMenu.MenuOff();

        Application.LoadLevel(sceneName);
    }

    public void LoadURL(string url)
    {
        Application.OpenURL(url);
    }
}
