/*
 * Message posted to a state machine: msg names the event and obj holds an optional payload, such
 * as the Animal sensed or the GameObject of a dead person.
 */
namespace States
{
    public class StateEvent
    {
        public object obj;
        public EventType msg = EventType.None;
    }
}
