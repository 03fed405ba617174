/*
 * Runs the main platform's machine when the player's ball enters its trigger. Entry stops player
 * control, sends the collected note lists to Pd through NoteManager, and fires a Pd "bang" 0.75 s
 * later. After 1.25 s it enables the Spin components of the Outer, Inner and NoteCircleParent
 * children and turns on the note circles' particle children. Leaving the trigger switches them off
 * after the same delay. MachineIsActive reports the state after that delay, and ActivatePipeOrgan
 * polls it to start or stop the organs.
 */
using UnityEngine;
using System.Collections;
using LibPDBinding;

public class ActivateMachine : MonoBehaviour {
    GameObject noteManager;
    GameObject player;
	bool machineIsActive;

	GameObject outerGears;
	GameObject innerGears;
    GameObject noteCircles;

	// Use this for initialization
	void Start () {
        // Start needs direct children with these exact names, a "Player" object and a "Notes"
        // object already in the scene.
        outerGears = transform.FindChild("Outer").gameObject;
        innerGears = transform.FindChild("Inner").gameObject;
        noteCircles = transform.FindChild("NoteCircleParent").gameObject;
        player = GameObject.Find("Player");
        noteManager = GameObject.Find("Notes");
		
        // Everything stays still until the player first arrives.
        setActive(false);
	}

	void OnTriggerEnter(Collider collider) {
		if (collider.tag == "Player"){
			StartCoroutine(startMachine(true));
            player.GetComponent<BallController>().playing = false;
            noteManager.GetComponent<NoteManager>().SendListsToPd();
            StartCoroutine(sendDelayedBang());
		}
	}

    IEnumerator sendDelayedBang() {
        yield return new WaitForSeconds(0.75f);
        LibPD.SendBang("bang");
    }

	void OnTriggerExit(Collider collider) {
		if (collider.tag == "Player"){
			StartCoroutine(startMachine(false));
		}
	}

	/// <summary>
	/// Entering and leaving each start their own delayed coroutine, so after a quick enter and exit
	/// the state set by the last call wins.
	/// </summary>
	IEnumerator startMachine(bool active) {
		yield return new WaitForSeconds(1.25f);
		
        setActive(active);
        machineIsActive = active;
	}

	// Update is called once per frame
	void Update () {

	}

    void setActive(bool active)
    {
        setActiveObject(outerGears, active);
        setActiveObject(innerGears, active);
        setActiveObject(noteCircles, active);
    }

    /// <summary>
    /// GetComponent&lt;Spin&gt;() is used without a check, so every direct child of these three
    /// parents needs a Spin component.
    /// </summary>
    void setActiveObject(GameObject parent, bool active)
    {
        for (int i = 0; i < parent.transform.childCount; i++)
        {
                parent.transform.GetChild(i).GetComponent<Spin>().enabled = active;

            if (parent == noteCircles)
            {
                setActiveParticleEffects(parent, active, i);
            }
        }
    }

    /// <summary>
    /// Switches whole GameObjects (the grandchildren under one note circle), not components.
    /// </summary>
    void setActiveParticleEffects(GameObject parent, bool active, int index)
    {
        GameObject psObject = parent.transform.GetChild(index).gameObject;
        for (int j = 0; j < psObject.transform.childCount; j++)
        {
            psObject.transform.GetChild(j).gameObject.SetActive(active);
        }
    }

    public bool MachineIsActive
    {
        get { return machineIsActive; }
    }
}
