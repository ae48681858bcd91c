/*
 * Drives one NarrativeSequence per frame and copies its current line into linkedTextField while
 * updateText is true. StartSequence replaces the sequence and forwards its begin, end and message
 * events as PopupIntro, PopupOutro and PopupTransition messages to components on this object. It
 * leaves the call to Start for the next Update.
 */
using UnityEngine;
using UnityEngine.UI;
using Narrative;

public class NarrativePlayer : MonoBehaviour {
        private NarrativeSequence m_sequence;

        public Text linkedTextField;

        private bool startSequenceInNextUpdate;

        public bool updateText = true;
        
        // Use this for initialization
        void Start () {
                updateText = true;
        }
        
        // Update is called once per frame
        void Update () {
                if (m_sequence != null)
                {
                        // Starting here runs Start before the sequence's first Update, on the
                        // frame after StartSequence.
                        if (startSequenceInNextUpdate == true)
                        {
                                m_sequence.Start();
                                startSequenceInNextUpdate = false;
                        }

                        m_sequence.Update();

                        // Unity's bool check skips an unassigned field, and appearance components
                        // clear updateText during fade-outs.
                        if (linkedTextField && updateText)
                        {
                                linkedTextField.text = m_sequence.CurrentReplic;
                        }
                }
        }

        public void StartSequence(NarrativeSequence sequence)
        {
                m_sequence = sequence;

                m_sequence.OnBegin += (seq) => {
                        // DontRequireReceiver avoids an error when no component handles the
                        // message.
                        SendMessage("PopupIntro", SendMessageOptions.DontRequireReceiver);
                };

                m_sequence.OnEnd += (seq) => {
                        SendMessage("PopupOutro", SendMessageOptions.DontRequireReceiver);
                };

                m_sequence.OnMessage += (NarrativeSequenceEntry seq) =>
                {
                        SendMessage("PopupTransition", SendMessageOptions.DontRequireReceiver);
                };

                startSequenceInNextUpdate = true;
        }
}
