/*
 * On start, queues two lines that each advance after 1.5 seconds and passes the sequence to this
 * object's NarrativePlayer.
 */
using UnityEngine;
using Narrative;

public class Scene_4Narative : MonoBehaviour {

    void Start()
    {

        NarrativePlayer player = GetComponent<NarrativePlayer>();
        NarrativeSequence narrative = new NarrativeSequence(1.5f)
                                            .Add(
                                                "They cover each other")
                                            .Add
                                           ("I might slip between them as a bat!");

        player.StartSequence(narrative);
    }
}
