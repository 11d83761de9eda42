/*
 * Person that registers Walk plus the shared reaction states. When Walk starts it hands its own
 * _walkType to Interaction, so the type set by PersonSpawn decides whether the person patrols or
 * wanders.
 */
namespace States
{
    class WalkPerson:Person
    {
        public WalkType _walkType = WalkType.None;
        protected override void Awake()
        {
            base.Awake();
            AddStates();
        }

        protected override void StartWalk()
        {
            base.StartWalk();
            // Set after the base setup and before the first UpdateWalk calls WalkTimeUpdate.
            _interaction._walkType = _walkType;
           
        }
        protected override void AddStates()
        {
            _fsm.AddState("Walk",WalkState());
            base.AddStates();

        }
    }
}
