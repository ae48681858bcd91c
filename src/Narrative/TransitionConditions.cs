/*
 * Decides when a narrative entry may advance, either after a set time or after a key release. The
 * static Time and Key methods build a condition with its policy. Proceed must be polled once per
 * frame to collect progress, and Progress reports that progress from 0 to 1. Reset clears what was
 * collected so the same condition can run again.
 */
using UnityEngine;
using System;
using System.Timers;

namespace Narrative
{
    public class TransitionConditions
    {
        public enum TransitionPolicy
        {
            NONE,
            TRANSTION_BY_TIME,
            TRANSTION_BY_KEY
        }

        /// <summary>
        /// Under NONE, Proceed changes nothing and Progress stays 0.
        /// </summary>
        private TransitionPolicy m_policy = TransitionPolicy.NONE;

        private float m_duration = 0;
        private KeyCode m_skipKey = KeyCode.None;

        private float m_timePassed = 0;
        private bool m_keyRecieved = false;

        public TransitionPolicy Policy { get { return m_policy; } }
        public float Duration { get { return m_duration; } }
        public KeyCode SkipKey { get { return m_skipKey; } }

        public TransitionConditions()
        {
            m_policy = TransitionPolicy.NONE;

            m_skipKey = KeyCode.None;
            m_duration = 0;
            m_timePassed = 0;
            m_keyRecieved = false;
        }

        public static TransitionConditions Time(float seconds)
        {
            // The object initializer can set private fields because it runs inside the class.
            return new TransitionConditions() { m_policy = TransitionPolicy.TRANSTION_BY_TIME, m_duration = seconds };
        }

        public static TransitionConditions Key(KeyCode key)
        {
            return new TransitionConditions() { m_policy = TransitionPolicy.TRANSTION_BY_KEY, m_skipKey = key };
        }

        /// <summary>
        /// Proceeds the condition callback, need to invoke each tick must be invoked each Update to collect progress
        /// </summary>
        /// <returns>Progress value (0 -- 1)</returns>
        public float Proceed()
        {
            switch (m_policy)
            {
                case TransitionPolicy.TRANSTION_BY_TIME:
                    if (m_timePassed < m_duration)
                    {
                        // Math.Min caps the elapsed time at the duration, so Progress never passes
                        // 1. For example, with a duration of 1.5, 1.49 passed and a delta of 0.02,
                        // the result is 1.5 and the progress is exactly 1.
                        m_timePassed = Math.Min(m_duration, m_timePassed + UnityEngine.Time.deltaTime);
                    }
                    break;

                case TransitionPolicy.TRANSTION_BY_KEY:
                    // GetKeyUp is true only in the frame the key is released, so Proceed must run
                    // in that frame. Once set, the flag stays set until Reset.
                    if (Input.GetKeyUp(m_skipKey))
                    {
                        m_keyRecieved = true;
                    }
                    break;
            }

            return Progress;
        }

        public float Progress
        {
            get
            {
                switch (m_policy)
                {
                    case TransitionPolicy.TRANSTION_BY_TIME:
                        // For example, 0.6 seconds passed out of 1.2 gives 0.5; the zero check
                        // avoids dividing by a zero duration.
                        return m_duration != 0 ? m_timePassed / m_duration : 0;

                    case TransitionPolicy.TRANSTION_BY_KEY:
                        return m_keyRecieved ? 1 : 0;
                }

                return 0;
            }
        }

        /// <summary>
        /// Policy, duration and key are kept; only the collected progress is cleared.
        /// </summary>
        public void Reset()
        {
            m_timePassed = 0;
            m_keyRecieved = false;
        }
    }
}
