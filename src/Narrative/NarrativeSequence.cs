using System;
using System.Collections.Generic;
using UnityEngine;

namespace Narrative
{
    public delegate void NarrativeSequenceEntryEventHandler(NarrativeSequenceEntry entry);
    public delegate void NarrativeSequenceEventHandler(NarrativeSequence sequence);

    /// <summary>
    /// narrative sequence consisted of very narrative elements, actually entries
    /// </summary>
    public class NarrativeSequence
    {
        /// <summary>
        /// Entries play in insertion order; Add throws while running, so the list and index stay
        /// consistent for Update and SkipMessage.
        /// </summary>
        private List<NarrativeSequenceEntry> m_sequence;
        private bool m_running;

        /// <summary>
        /// Used only by Add(message, ...). With the parameterless constructor the policy stays NONE
        /// and that overload throws.
        /// </summary>
        private float defaultMessageDelay;
        private KeyCode defaultSkipKey;
        private TransitionConditions.TransitionPolicy defaultTransitionPolicy = TransitionConditions.TransitionPolicy.NONE;

        private int currentReplicIndex;

        /// <summary>
        /// default constructor, actually there is no default transition condition default so Add() will crash with exception
        /// </summary>
        public NarrativeSequence()
        {
            m_sequence = new List<NarrativeSequenceEntry>();
            currentReplicIndex = 0;
        }

        /// <summary>
        /// constructor with default message delay
        /// </summary>
        /// <param name="defaultMessageDelay">default delay between narrative entries</param>
        public NarrativeSequence(float defaultMessageDelay)
            : this()
        {
            this.defaultMessageDelay = defaultMessageDelay;
            this.defaultTransitionPolicy = TransitionConditions.TransitionPolicy.TRANSTION_BY_TIME;
        }

        /// <summary>
        /// default constructor with default skip key
        /// </summary>
        /// <param name="defaultSkipKey">keyboard key for pass message</param>
        public NarrativeSequence(KeyCode defaultSkipKey)
            : this()
        {
            this.defaultSkipKey = defaultSkipKey;
            this.defaultTransitionPolicy = TransitionConditions.TransitionPolicy.TRANSTION_BY_KEY;
        }

        /// <summary>
        /// event that triggered when narrative sequence begins
        /// </summary>
        public event NarrativeSequenceEventHandler OnBegin;
        /// <summary>
        /// event that triggered when narrative sequence ends
        /// </summary>
        public event NarrativeSequenceEventHandler OnEnd;
        /// <summary>
        /// event that triggered when narrative sequence moves to next entry
        /// </summary>
        public event NarrativeSequenceEntryEventHandler OnMessage;

        /// <summary>
        /// prefered way to add narrative entry with specifed duration and callback events
        /// </summary>
        /// <param name="message">message which should be displayed</param>
        /// <param name="time">message display duration</param>
        /// <param name="onBegin">event that triggered when narrative entry begins</param>
        /// <param name="onEnd">event that triggered when narrative entry ends</param>
        /// <returns></returns>
        public NarrativeSequence Add(string message, float time, NarrativeSequenceEntryEventHandler onBegin = null, NarrativeSequenceEntryEventHandler onEnd = null)
        {
            if (IsRunning)
            {
                throw new Exception("it's not allowed to modify narrative sequence while running");
            }

            // Each Add returns this so entries can be chained.
            NarrativeSequenceEntry entry = new NarrativeSequenceEntry(message, TransitionConditions.Time(time), onBegin, onEnd);
            m_sequence.Add(entry);

            return this;
        }

        /// <summary>
        /// add narrative entry with specifed skip key and callback events
        /// </summary>
        /// <param name="message">message which should be displayed</param>
        /// <param name="key">keyboard key for pass message</param>
        /// <param name="onBegin">event that triggered when narrative entry begins</param>
        /// <param name="onEnd">event that triggered when narrative entry ends</param>
        /// <returns></returns>
        public NarrativeSequence Add(string message, KeyCode key, NarrativeSequenceEntryEventHandler onBegin = null, NarrativeSequenceEntryEventHandler onEnd = null)
        {
            if (IsRunning)
            {
                throw new Exception("it's not allowed to modify narrative sequence while running");
            }

            NarrativeSequenceEntry entry = new NarrativeSequenceEntry(message, TransitionConditions.Key(key), onBegin, onEnd);
            m_sequence.Add(entry);

            return this;
        }

        /// <summary>
        /// prefered method to add narrative entry if defaults message delay or skip key is specified
        /// </summary>
        /// <param name="message">message which should be displayed</param>
        /// <param name="onBegin">event that triggered when narrative entry begins</param>
        /// <param name="onEnd">event that triggered when narrative entry ends</param>
        /// <returns></returns>
        public NarrativeSequence Add(string message, NarrativeSequenceEntryEventHandler onBegin = null, NarrativeSequenceEntryEventHandler onEnd = null)
        {
            if (IsRunning)
            {
                throw new Exception("it's not allowed to modify narrative sequence while running");
            }

            if (defaultTransitionPolicy == TransitionConditions.TransitionPolicy.NONE)
            {
                throw new Exception("Default transition condition is not specifiend for narrative sequence. Call overloaded constructor instead default one");
            }

            TransitionConditions cond = null;
            // Only TIME and KEY reach here, since NONE has already thrown.
            switch (defaultTransitionPolicy)
            {
                case TransitionConditions.TransitionPolicy.TRANSTION_BY_TIME:
                    cond = TransitionConditions.Time(defaultMessageDelay);
                    break;
                case TransitionConditions.TransitionPolicy.TRANSTION_BY_KEY:
                    cond = TransitionConditions.Key(defaultSkipKey);
                    break;
            }

            NarrativeSequenceEntry entry = new NarrativeSequenceEntry(message, cond, onBegin, onEnd);
            m_sequence.Add(entry);

            return this;
        }

        /// <summary>
        /// skip current narrative entry and go to next one
        /// </summary>
        public void SkipMessage()
        {
            if (!IsRunning)
            {
                throw new Exception("Skip is only possible when sequence is running");
            }

            // Skipping fires onEnd itself, then begins the next entry without raising OnMessage.
            if (m_sequence[currentReplicIndex].onEnd != null)
            {
                m_sequence[currentReplicIndex].onEnd(m_sequence[currentReplicIndex]);
            }

            if (currentReplicIndex + 1 < m_sequence.Count)
            {
                currentReplicIndex++;

                if (m_sequence[currentReplicIndex].onBegin != null)
                {
                    m_sequence[currentReplicIndex].onBegin(m_sequence[currentReplicIndex]);
                }
            }
            else
            {
                // Skipping the last entry ends the sequence and raises OnEnd.
                m_running = false;
                if (OnEnd != null)
                {
                    OnEnd(this);
                }
            }
        }

        /// <summary>
        /// remove all narrative entries from narrative sequence
        /// </summary>
        public void ClearSequence()
        {
            m_sequence.Clear();
            currentReplicIndex = 0;
        }

        /// <summary>
        /// start narrative sequence from first entry
        /// </summary>
        public void Start()
        {
            // An empty sequence cannot start. Every entry's condition is reset, so the same
            // sequence can be replayed.
            if (m_sequence.Count == 0)
            {
                throw new Exception("Unable to start narrative due to zero length");
            }

            foreach (NarrativeSequenceEntry entry in m_sequence)
            {
                entry.Reset();
            }

            currentReplicIndex = 0;
            m_running = true;

            // OnBegin fires before the first entry's onBegin; OnMessage is raised only for later
            // entries.
            if (OnBegin != null)
            {
                OnBegin(this);
            }

            if (m_sequence[currentReplicIndex].onBegin != null)
            {
                m_sequence[currentReplicIndex].onBegin(m_sequence[currentReplicIndex]);
            }
        }

        /// <summary>
        /// process current narrative entry and move to next entry when it's done
        /// </summary>
        public void Update()
        {
            // Does nothing unless running.
            if (m_sequence.Count > currentReplicIndex && m_running)
            {
                // Completion and advance fall on separate frames: Proceed reaches 1 and fires
                // onEnd, then the next Update sees Progress at 1 and moves on.
                if (m_sequence[currentReplicIndex].transition.Progress >= 1)
                {
                    if (currentReplicIndex + 1 < m_sequence.Count)
                    {
                        currentReplicIndex++;

                        if (m_sequence[currentReplicIndex].onBegin != null)
                        {
                            m_sequence[currentReplicIndex].onBegin(m_sequence[currentReplicIndex]);
                        }

                        if (OnMessage != null)
                        {
                            OnMessage(m_sequence[currentReplicIndex]);
                        }
                    }
                    else
                    {
                        m_running = false;
                        if (OnEnd != null)
                        {
                            OnEnd(this);
                        }
                    }

                    // The new entry's condition is not advanced on the frame it becomes current.
                    return;
                }

                // onEnd fires only on the frame Proceed first reaches 1, because afterwards the
                // branch above returns first.
                if (m_sequence[currentReplicIndex].transition.Proceed() >= 1)
                {
                    if (m_sequence[currentReplicIndex].onEnd != null)
                    {
                        m_sequence[currentReplicIndex].onEnd(m_sequence[currentReplicIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// Throws on an empty sequence; after the end it still returns the last entry's message.
        /// </summary>
        public string CurrentReplic { get { return m_sequence[currentReplicIndex].message; } }

        public bool IsRunning
        {
            get
            {
                return m_running;
            }
        }
    }
}
