/*
 * Marks whether an obstacle can be blown up, and caches its Rigidbody on Awake.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {
    private Rigidbody rgd;
    //是否可以爆破
    public bool CanExplosion;
    void Awake()
    {
        rgd = GetComponent<Rigidbody>();
    }
}
