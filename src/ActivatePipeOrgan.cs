/*
 * Keeps three pipe organs in step with the main platform's machine. Each frame Update reads
 * MachineIsActive. When the machine starts, Spin components are enabled on bronze, then silver,
 * then gold, one second apart. When it stops, they are disabled in reverse order. pipeOrganActive
 * makes each change start only one coroutine, and it stops the one before. SetActiveObject walks
 * each organ's hierarchy to find the Spin components.
 */
using UnityEngine;
using System.Collections;

public class ActivatePipeOrgan : MonoBehaviour {

    GameObject bronzePipeOrgan, silverPipeOrgan, goldPipeOrgan;
    GameObject mainPlatform;

    bool pipeOrganActive;

    // Use this for initialization
    void Start()
    {
        bronzePipeOrgan = transform.FindChild("PipeOrgan(bronze)").gameObject;
        silverPipeOrgan = transform.FindChild("PipeOrgan(silver)").gameObject;
        goldPipeOrgan = transform.FindChild("PipeOrgan(gold)").gameObject;
        mainPlatform = GameObject.Find("mainPlatform");

        // All organs start with their Spin components disabled, whatever the scene had set.
        SetActive(false);

        pipeOrganActive = false;
    }

    void SetActive(bool active)
    {
        SetActiveObject(bronzePipeOrgan, active);
        SetActiveObject(silverPipeOrgan, active);
        SetActiveObject(goldPipeOrgan, active);
    }

    /// <summary>
    /// The flag chooses the order: starting goes from bronze to gold, stopping from gold to bronze.
    /// </summary>
    void SetActiveGradual(bool active, float delay)
    {
        StopAllCoroutines();
        if(active) {
            StartCoroutine(startGears(active,delay));    
        }
        else {
            StartCoroutine(stopGears(active,delay));
        }

    }

    /// <summary>
    /// With delay 1.0, bronze starts at 0 s, silver at 1 s and gold at 2 s; the last wait only
    /// delays the end of the coroutine.
    /// </summary>
    IEnumerator startGears(bool active, float delay)
    {
        SetActiveObject(bronzePipeOrgan, active);
        yield return new WaitForSeconds(delay);
        SetActiveObject(silverPipeOrgan, active);
        yield return new WaitForSeconds(delay);
        SetActiveObject(goldPipeOrgan, active);
        yield return new WaitForSeconds(delay);
    }

    IEnumerator stopGears(bool active, float delay)
    {
        SetActiveObject(goldPipeOrgan, active);
        yield return new WaitForSeconds(delay);
        SetActiveObject(silverPipeOrgan, active);
        yield return new WaitForSeconds(delay);
        SetActiveObject(bronzePipeOrgan, active);
        yield return new WaitForSeconds(delay);
    }

    /// <summary>
    /// Depth-first walk: a child with a Spin is toggled and its own subtree is not visited. A child
    /// without a Spin but with children is searched recursively. Leaves without a Spin are ignored.
    /// </summary>
    void SetActiveObject(GameObject parent, bool active)
    {
        for (int i = 0; i < parent.transform.childCount; i++)
        {

            GameObject child = parent.transform.GetChild(i).gameObject;

            if(child.GetComponent<Spin>() != null)
                child.GetComponent<Spin>().enabled = active;
            else if (child.transform.childCount > 0)
            {
                SetActiveObject(child, active);
            }
            else
            {
                continue;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
       // This needs a "mainPlatform" object carrying ActivateMachine; the component is fetched
       // again every frame.
       if (mainPlatform.GetComponent<ActivateMachine>().MachineIsActive)
        {
            // Reacts only to a change of state, not on every frame in which the machine is active.
            if(!pipeOrganActive) {
                SetActiveGradual(true, 1.0f);
                pipeOrganActive = true;
            }
        }
        else 
        {
            if(pipeOrganActive) {
                SetActiveGradual(false,1.0f);
                pipeOrganActive = false;
            }
        }
    }
}
