/*
 * One narrative line: its message, the TransitionConditions that end it, and optional begin and
 * end handlers, which outside the assembly can only be set through the constructor.
 */
namespace Narrative
{
    public class NarrativeSequenceEntry
    {
        public string message;
        public TransitionConditions transition;

        internal NarrativeSequenceEntryEventHandler onBegin;
        internal NarrativeSequenceEntryEventHandler onEnd;

        public NarrativeSequenceEntry(string message, TransitionConditions transition, NarrativeSequenceEntryEventHandler onBegin = null, NarrativeSequenceEntryEventHandler onEnd = null)
        {
            this.message = message;
            this.transition = transition;

            this.onBegin = onBegin;
            this.onEnd = onEnd;
        }

        public void Reset()
        {
            // Only the transition state is reset; the message and handlers stay as they are.
            transition.Reset();
        }
    }
}
