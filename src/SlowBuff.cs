/*
 * Holds an inspector reference to a slow GameObject and defines no behaviour.
 */
using UnityEngine;

public class SlowBuff : MonoBehaviour
{
    [SerializeField]
    GameObject slow;
}
