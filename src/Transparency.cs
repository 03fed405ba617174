/*
 * Tints this object's own material instance white with a fixed alpha at startup.
 */
using UnityEngine;

public class Transparency : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Color transparency = new Color(1f, 1f, 1f, 25 / 255f);
        GetComponent<MeshRenderer>().material.color = transparency;
    }
}
