/*
 * On start, builds a five-line narrative with a time-based default of 1.1 seconds per line and
 * starts it on the NarrativePlayer attached to this object.
 */
using UnityEngine;
using Narrative;

public class Scene_6_Narative : MonoBehaviour {

	// Use this for initialization
	void Start () {
		  NarrativePlayer player = GetComponent<NarrativePlayer>();
        // Each line waits 1.1 seconds, so the five lines take about 5.5 seconds, plus the frames
        // spent switching between entries.
        NarrativeSequence narrative = new NarrativeSequence(1.1f)
                                            .Add(
                                                "Now can transform into wolf!")
                                            .Add
                                           ("Well, techicaly it's a cat")
										.Add
                                           ("But someday I'll transform into wolf")
                                           .Add
                                           ("press 3 to transform")
										   .Add
                                           ("can transform only at full moon");


       player.StartSequence(narrative);
	}
	
	
}
