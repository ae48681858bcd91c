/*
 * On start, builds a two-line narrative in which each line advances after 1.5 seconds, and hands
 * it to the NarrativePlayer on the same object.
 */
using UnityEngine;
using Narrative;

public class Scene_2Narative : MonoBehaviour {

    void Start()
    {

        NarrativePlayer player = GetComponent<NarrativePlayer>();
        NarrativeSequence narrative = new NarrativeSequence(1.5f)
                                            .Add(
                                                "Still Hungry")
                                            .Add
                                           ("Lots of guys over there");

        player.StartSequence(narrative);
    }
}
