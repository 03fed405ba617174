/*
 * Turns the object about its local Y axis each frame, optionally holding fixed X and Z angles from
 * presetRotation.
 */
using UnityEngine;

public class Spin : MonoBehaviour
{
    private float rotation = 0.0f;

    public float rotationSpeed;
    public Vector3 presetRotation = Vector3.zero;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (presetRotation == Vector3.zero)
        {
            this.transform.localRotation = Quaternion.Euler(this.transform.localRotation.eulerAngles.x, rotation, this.transform.localRotation.eulerAngles.z);


        }
        else
        {
            this.transform.localRotation = Quaternion.Euler(presetRotation.x, rotation, presetRotation.z);
        }


        // rotationSpeed is added every frame without Time.deltaTime, so it is in degrees per frame
        // and the spin rate follows the frame rate.
        rotation += rotationSpeed;

    }
}
