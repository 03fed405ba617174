/*
 * Stretches and shrinks the object's texture tiling along X back and forth each frame to animate
 * it.
 */
using UnityEngine;

public class NoteTextureAnimation : MonoBehaviour
{


    private Material mat;
    private float offsetX = 1;
    private float offsetY = 1;
    private float speed = 1f;

    // Start is called before the first frame update
    void Start()
    {
        mat = GetComponent<MeshRenderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        mat.mainTextureScale = new Vector2(offsetX, offsetY);
        // The step is scaled by frame time, and speed flips sign once offsetX passes 1 or 6, so
        // the tiling bounces within roughly that range.
        offsetX = offsetX + speed * Time.deltaTime;

        if (offsetX < 1)
        {
            speed = speed * -1;
        }

        if (offsetX > 6)
        {
            speed = speed * -1;
        }

    }
}
