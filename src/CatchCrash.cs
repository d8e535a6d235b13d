/*
 * Empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using GameHall;

public class CatchCrash : MonoBehaviour {

}
