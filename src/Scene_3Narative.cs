/*
 * On start, queues four lines, each shown for 1.2 seconds, and starts them on this object's
 * NarrativePlayer.
 */
using UnityEngine;
using Narrative;

public class Scene_3Narative : MonoBehaviour {
    void Start()
    {

        NarrativePlayer player = GetComponent<NarrativePlayer>();
        // The float constructor sets the time-based default that the message-only Add overload
        // requires. With the parameterless constructor, these calls would throw.
        NarrativeSequence narrative = new NarrativeSequence(1.2f)
                                            .Add(
                                                "Feel better")
                                            .Add
                                           ("Now can transform into bat")
                                           .Add
                                           ("Press to 2 to transform to bat")
                                           .Add
                                           ("Press 1 to transform back to human");

       player.StartSequence(narrative);
    }
}
