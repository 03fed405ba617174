/*
 * The pause menu of the UI: MenuOff closes it, resuming time and hiding the menu's object.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public void MenuOff()
    {
        Time.timeScale = 1f;
        gameObject.SetActive(false);
    }
}
