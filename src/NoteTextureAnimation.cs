/*
 * Stretches and shrinks the object's texture tiling along X back and forth each frame to animate
 * it.
 */
using UnityEngine;

public class NoteTextureAnimation : MonoBehaviour
{


    private Material mat;
    private float tilingX = 1;
    private float tilingY = 1;
    private float speed = 1f;

    // Start is called before the first frame update
    void Start()
    {
        mat = GetComponent<MeshRenderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        mat.mainTextureScale = new Vector2(tilingX, tilingY);
        // The step is scaled by frame time, and speed flips sign once tilingX passes 1 or 6, so
        // the tiling bounces within roughly that range.
        tilingX = tilingX + speed * Time.deltaTime;

        if (tilingX < 1)
        {
            speed = speed * -1;
        }

        if (tilingX > 6)
        {
            speed = speed * -1;
        }

    }
}
