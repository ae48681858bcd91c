using UnityEngine;
using Narrative;

public class Scene_4Narative : MonoBehaviour {

    void Start()
    {

        NarrativePlayer demo = GetComponent<NarrativePlayer>();
        NarrativeSequence narrative = new NarrativeSequence(1.5f)
                                            .Add(
                                                "They cover each other")
                                            .Add
                                           ("I might slip between them as a bat!");

        demo.StartSequence(narrative);
    }
}
