/*
 * Declares a sealed Unity component with no fields or behaviour.
 */
using UnityEngine;

public sealed class KongregateSDK : MonoBehaviour {


}
