/*
 * Queues a two-line narrative on the NarrativePlayer of this object at scene start; the player
 * starts it on its next Update.
 */
using UnityEngine;
using Narrative;

public class HideInBys : MonoBehaviour {
        
        // Use this for initialization
        void Start () 
        {
				NarrativePlayer player = GetComponent<NarrativePlayer>();

                var sequence = (
                        
                        new NarrativeSequence(1.5f) 

                        .Add("Hide in a bush")
                        .Add("They will come out soon for a smoke!")
                );

                player.StartSequence(sequence);
        }
        
        // Update is called once per frame
        void Update () 
        {
        
        }
}
