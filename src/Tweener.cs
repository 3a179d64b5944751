/*
 * Declares an empty serializable component with no fields or methods of its own.
 */
using UnityEngine;
using SmartFoxClientAPI;

[System.Serializable]
public class Tweener : MonoBehaviour {
}
