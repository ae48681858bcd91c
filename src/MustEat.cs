/*
 * Shows the Text set in the inspector as a one-entry narrative through this object's
 * NarrativePlayer.
 */
using UnityEngine;
using Narrative;

public class MustEat : MonoBehaviour
{
    public string Text;

	void Start () 
	{
	    NarrativePlayer player = GetComponent<NarrativePlayer>();
	    
	    var sequence = 

	        new NarrativeSequence(1.5f) 

	        .Add(Text);

	    player.StartSequence(sequence);
	}
}
