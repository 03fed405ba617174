/*
 * Test hook: pressing P sends floatArray as a list to the libpd receiver named unityList and logs
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestingScript : MonoBehaviour
{

    public List<float> floatList;
    public float[] floatArray = { 1, 2, 3, 4, 5, 6 };


    // Start is called before the first frame update
    void Start()
    {
        floatList = new List<float>()
        {
            1, 3, 4, 5, 6, 7
        };

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            LibPDBinding.LibPD.SendList("unityList", floatArray);
            Debug.Log("Sending list to PD");
        }
    }
}
