/*
 * Builds the song's six note lists, gives each child piece a five-value slice of every list plus a
 * five-value filler slice, then joins the slices in child order and sends one list per channel to
 * Pure Data through libpd. Start runs the steps in a fixed order: filler lists first, then
 * LoadActiveNoteLists, then SendListsToPd, which reads both. Every child must carry a Note whose
 * active and inactive arrays have at least six entries, since channels are indexed 0 to 5. A
 * child's Collected flag alone decides which of its two slices reaches the sound engine.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using LibPDBinding;
using System.Runtime.InteropServices.ComTypes;


public class NoteManager : MonoBehaviour
{

    #region Private Variables
    /// <summary>
    /// Counts the channels; every loop over channel index runs 0 to 5 against it, matching the six
    /// lists and the six send names.
    /// </summary>
    private float maxChannels = 6;

    List<float> Channel1;
    List<float> Channel2;
    List<float> Channel3;
    List<float> Channel4;
    List<float> Channel5;
    List<float> Channel6;

    #endregion

    public List<float> testList = new List<float>();


    #region All Song Notes

    public NoteManager()
    {
        // Each channel is one flat list in which child i owns values 5i to 5i+4; the 7s in the
        // marked mute measures are the same filler value Start gives this channel.
        Channel1 = new List<float>()
        {
            7,7,7,7,7,7,7,7, //mute measure 0
            7,7,7,7,7,7,7,7, //mute measure 1
            7,7,7,7,7,7,7,7, //mute measure 2
            7,7,7,7,7,7,7,7, //mute measure 3
            7,7,7,7,7,7,1,1,
            2,2,1,1,2,2,3,3,
            1,1,3,3,1,1,1,1,
            7,7,7,7,7,7,4,4,
            5,5,4,4,5,5,3,3,
            4,4,6,6,4,4,4,4,
            4,7,7,7,7,7,7,7,
            7,7,7,7,7,7,7,7, //mute measure 9
            7,7,7,7,7,7,7,7, //mute measure 10
            7,7,7,7,7,7,7,7, //mute measure 11
            7,7,7,7,7,7,7,7, //mute measure 12
            7,7,7,7,7,7,7,7, //mute measure 13 
            7,7,7,7,7,7,7,7, //mute measure 14
        };

        Channel2 = new List<float>()
        {
            1,13,2,2,1,1,2,2,3,3,1,1,3,3,1,1,
            13,13,13,13,13,13,13,13,13,13,13,13,13,13,13,13,
            13,13,13,13,13,13,13,13,13,13,13,13,13,13,13,13,
            13,13,13,13,13,13,13,13,13,13,13,13,13,13,13,
            4,4,5,5,4,4,5,5,6,6,4,4,6,6,4,4,
            4,13,13,13,13,13,13,13,
            3,3,1,1,3,3,1,13,
            7,7,3,13,7,7,3,13,
            8,8,7,13,8,8,7,7,
            9,9,10,10,9,9,10,10,
            11,11,12,12,11,11,12,12,
            8,8,3,13,1,13,5,5,
            13,13,13,13,13,13,13,13,13,13,13,13,13,13,13,13,
        };

        Channel3 = new List<float>()
        {
            17,17,17,17,17,17,17,17,17,17,17,17,17,17,17,17,
            17,17,17,17,17,17,17,17,17,17,17,17,17,17,17,17,
            17,17,17,17,17,17,17,17,17,17,17,17,17,17,17,17,
            17,17,17,17,17,17,17,17,17,17,17,17,17,17,17,17,
            17,17,1,1,2,2,1,1,2,2,3,3,1,1,3,3,
            1,1,1,1,17,17,17,17,17,17,4,4,5,17,4,17,
            5,5,6,6,4,4,6,6,4,4,7,7,6,6,7,7,
            6,6,8,8,9,9,8,8,9,9,10,10,11,11,10,10,
            11,11,12,12,13,13,14,14,15,15,16,16,16,16,16,16,
            16,16,16,16,16,16,16,16,17,17,17,
        };

        Channel4 = new List<float>()
        {
            11,11,11,11,11,11,11,11,11,11,11,11,11,11,11,11,
            11,11,11,11,11,11,11,11,11,11,11,11,11,11,11,11,
            11,11,11,11,11,11,11,11,11,11,11,11,11,11,11,11,
            11,11,11,11,11,11,11,11,11,11,11,11,11,11,11,11,
            11,11,11,11,11,11,11,11,11,11,11,11,11,11,11,11,
            11,11,1,1,2,2,1,1,2,2,3,3,4,4,3,3,
            4,4,5,5,6,6,5,5,6,6,1,1,7,7,8,11,
            9,9,10,10,10,10,10,10,10,10,10,10,10,10,10,10,
            11,11,11,
        };

        Channel5 = new List<float>()
        {
            1,1,6,6,2,2,2,6,3,3,6,6,1,1,6,6,2,2,6,6,3,3,6,6,1,1,6,6,
            4,4,4,6,5,5,6,6,1,1,6,6,2,2,6,6,3,3,6,6,1,1,6,6,
            4,4,4,6,5,5,6,6,1,1,1,1,1,1,6,6,1,1,6,6,2,2,2,6,
            3,3,6,6,1,1,6,6,2,2,6,6,3,3,6,6,1,1,1,6,4,4,4,6,
            5,5,6,6,1,1,6,6,2,2,6,6,3,3,6,6,1,1,1,6,4,4,4,6,
            5,5,6,6,1,1,1,1,1,1,6,6,
        };

        Channel6 = new List<float>()
        {
            1,1,7,7,2,2,2,7,3,3,7,7,1,1,7,7,2,2,7,7,3,3,7,7,4,4,4,7,5,5,5,7,3,3,7,7,1,1,7,7,
            2,2,7,7,3,3,3,7,4,4,4,7,5,5,5,7,6,6,7,7,1,1,1,1,1,1,7,7,1,1,7,7,2,2,2,7,3,3,7,7,1,1,7,7,2,2,7,7,
            3,3,7,7,4,4,4,7,5,5,5,7,3,3,7,7,1,1,7,7,2,2,7,7,3,3,3,7,4,4,4,7,5,5,5,7,6,6,7,7,1,1,1,1,1,1,7,7,
        };

    }

    #endregion

    #region Unity Functions

    void Start()
    {
        //fill inactive lists (notes not collected) 
        for (int i = 0; i < transform.childCount; i++)
        {
            int note = 0;

            for (int channel = 0; channel < maxChannels; channel++)
            {
                // The filler for each channel index is the value its list repeats through its long
                // silent runs, for example 13 for the second list and 17 for the third.
                switch (channel)
                {
                    case 0:
                        note = 7; break;
                    case 1:
                        note = 13; break;
                    case 2:
                        note = 17; break;
                    case 3:
                        note = 11; break;
                    case 4:
                        note = 6; break;
                    case 5:
                        note = 7; break;
                }
                // Five copies make the filler slice the same length as the active slice that
                // LoadActiveNoteLists cuts; unequal lengths would shift every later child's notes
                // in the joined list.
                for (int count = 0; count < 5; count++)
                {
                    transform.GetChild(i).GetComponent<Note>().inactive[channel].list.Add(note);
                }


            }
        }


        LoadActiveNoteLists();
        SendListsToPd();
    }

    #endregion

    #region Public Functions
    //take collected notes list and put into the right channels (done in here for some reason because: 
    //this needs to be ran after notes save their data
    //2. so it the data doesnt have to keep in memory in the game object at all times

    public void LoadActiveNoteLists()
    {

        // Position 0 to 5 in this list lines up with active[0] to active[5] on each Note.
        List<List<float>> allChannels = new List<List<float>>()
        {
            Channel1,Channel2,Channel3,Channel4,Channel5,Channel6
        };

        // The slice start advances by five per child, shared by all channels, so the third child
        // (i = 2) takes indices 10 to 14 of every list; GetRange throws if a list holds fewer than
        // 5 × child count values.
        int indexPos = 0, indexCount = 5;

        for (int i = 0; i < transform.childCount; i++)
        {
            for (int channel = 0; channel < maxChannels; channel++)
            {
                // AddRange appends, so a second call would stack another slice onto each active
                // list; Start calls this once.
                transform.GetChild(i).GetComponent<Note>().active[channel].list.AddRange(allChannels[channel].GetRange(indexPos, indexCount));
            }
            indexPos += indexCount;
        }
    }

    /// <summary>
    /// Rebuilds all six lists from scratch on each call instead of patching them, so it can be
    /// rerun whenever a piece's Collected flag changes.
    /// </summary>
    public void SendListsToPd()
    {

        List<float> active1 = new List<float>();
        List<float> active2 = new List<float>();
        List<float> active3 = new List<float>();
        List<float> active4 = new List<float>();
        List<float> active5 = new List<float>();
        List<float> active6 = new List<float>();

        List<List<float>> allChannels = new List<List<float>>()
        {
            active1,active2,active3,active4,active5,active6
        };

        // Sibling order of the children is song order: each child adds five values per channel, so
        // with N children every sent list holds 5N floats.
        for (int i = 0; i < transform.childCount; i++)
        {

            for (int channel = 0; channel < maxChannels; channel++)
            {

                if (transform.GetChild(i).GetComponent<Note>().Collected)
                {
                    allChannels[channel].AddRange(transform.GetChild(i).GetComponent<Note>().active[channel].list);
                }
                else
                {
                    allChannels[channel].AddRange(transform.GetChild(i).GetComponent<Note>().inactive[channel].list);
                }

            }
        }

        float[] arrActive1 = active1.ToArray();
        float[] arrActive2 = active2.ToArray();
        float[] arrActive3 = active3.ToArray();
        float[] arrActive4 = active4.ToArray();
        float[] arrActive5 = active5.ToArray();
        float[] arrActive6 = active6.ToArray();

        // The receiver names channel1 to channel6 link to the Pd side, which gets each channel as
        // one whole list message.
        LibPD.SendList("channel1", arrActive1);
        LibPD.SendList("channel2", arrActive2);
        LibPD.SendList("channel3", arrActive3);
        LibPD.SendList("channel4", arrActive4);
        LibPD.SendList("channel5", arrActive5);
        LibPD.SendList("channel6", arrActive6);
    }
    #endregion


    private void OnGUI()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }//update
}
