using Narrative;
using UnityEngine;

/*
 * Example of implementing first Narrative conversation
 */

public class HelloWorldNarrativeSequenceStarter : MonoBehaviour {
        
        // Use this for initialization
        void Start () 
        {
				// Needs a NarrativePlayer on this object; StartSequence defers the actual start to
				// its next Update.
				NarrativePlayer player = GetComponent<NarrativePlayer>();
				
                var sequence = 

                        new NarrativeSequence(2) 

                        .Add("Hungry");

                player.StartSequence(sequence);
        }
        
        // Update is called once per frame
        void Update () 
        {
        
        }
}
