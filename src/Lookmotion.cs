/*
 * Empty MonoBehaviour that has only an explicit parameterless constructor and no behaviour.
 */
using UnityEngine;

public class Lookmotion : MonoBehaviour
{

    public Lookmotion()
    {

    }

}
