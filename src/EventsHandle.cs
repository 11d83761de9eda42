/*
 * Keeps the first EventsHandle that wakes as a static instance and passes an enemy's arrival on to
 * the game plane through GameManager.
 */
using UnityEngine;

public class EventsHandle : MonoBehaviour {
    private static EventsHandle _instance;

    public static EventsHandle Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
            _instance = this;
    }

    public void EnemyIsComing()
    {
        GameManager.instance.GamePlane.EnemyCome();
    }
}
