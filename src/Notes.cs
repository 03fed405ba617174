/*
 * MultiDimList wraps a float list so that a list of lists can be serialized and edited in Unity. A
 * Note holds two such lists and a collected flag. When the player touches it, it snaps to its
 * ghost note's pose and destroys the ghost (the first time only), and asks the NoteManager on it
 * or an ancestor to resend the lists to Pd.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public sealed class MultiDimList
{
    public List<float> list;
}

public sealed class Note : MonoBehaviour {

    //instantiate a list of lists
    //0: active in C, Bb, Eb, Ab, Db, F, G = 2^0 + 2^10 + 2^3 + 2^8 + 2^1 + 2^7 + 2^2 (7D)
    //1: inactive in C, Bb, Eb, Ab, Db, F, G = 2^4 + 2^5 + 2^6 + 2^9 (F5)
    public List<MultiDimList> inactive = new List<MultiDimList>();
    public List<MultiDimList> active = new List<MultiDimList>();
    public GameObject ghostNote;
    public bool collected;

    public List<MultiDimList> Inactive
    {
        get { return inactive; }
        set { inactive = value; }
    }

    public List<MultiDimList> Active
    {
        get { return active; }
        set { active = value; }
    }

    public bool Collected
    {
        get { return collected; }
        set { collected = value; }
    }

    void OnTriggerEnter(Collider collider) {
        if(collider.tag == "Player") {
            collected = true;
            if(ghostNote) {
                gameObject.transform.position = ghostNote.transform.position;
                gameObject.transform.rotation = ghostNote.transform.rotation;
                Destroy(ghostNote);
            }
            // GetComponentInParent searches this object and its ancestors, so a NoteManager must
            // be found there.
            GetComponentInParent<NoteManager>().SendListsToPd();
        } 
    }
}
