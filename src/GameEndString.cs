/*
 * Holds a single string, gameEndString, on a scene object.
 */
using UnityEngine;

public class GameEndString : MonoBehaviour {

    public string gameEndString;
}
