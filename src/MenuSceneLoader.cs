/*
 * Instantiates the assigned menu prefab once when this object wakes, and keeps the created
 * instance in m_Go.
 */
using UnityEngine;

public class MenuSceneLoader : MonoBehaviour
{
    public GameObject menuUI;

    private GameObject m_Go;

    private void Awake()
    {
        if (m_Go == null)
        {
            m_Go = Instantiate(menuUI) as GameObject;
        }
    }
}
