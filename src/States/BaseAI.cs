/*
 * Gathers the components every AI shares and a fresh state machine in Awake, then enters
 * _startState in Start, after subclasses have registered their states in their own Awake. Audio
 * volume comes from the saved Sound preference, defaulting to 1. The obstacle grid is found by the
 * scene object name PathGridWithObstacles.
 */
using UnityEngine;

namespace States
{
    public class BaseAI : MonoBehaviour
    {
        protected Animation _animation;
        protected AudioSource _audioSource;
        public Interaction _interaction;
        protected SteeringAgentComponent _steeringAgent;
        protected ObstacleGridComponent _obstacleGrid;
        public AIFSM _fsm;
        protected int _thinkTime;//思考时间
        public string _startState = string.Empty;

        protected virtual void Awake()
        {
            _fsm = new AIFSM();
            _animation = this.GetComponent<Animation>();
            _audioSource = this.GetComponent<AudioSource>();
            _audioSource.volume = PlayerPrefs.GetFloat("Sound", 1);
            _interaction = this.GetComponent<Interaction>();
            _steeringAgent = this.GetComponent<SteeringAgentComponent>();
            _obstacleGrid = GameObject.Find("PathGridWithObstacles").GetComponent<ObstacleGridComponent>();
        }

        protected void Start()
        {
            Init(_startState);
        }

        protected void Init(string stateName)
        {
            _fsm.TranslateState(stateName);
        }
    }
}
