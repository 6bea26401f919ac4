/*
 * Declares an empty class with no members, fields or state.
 */
using UnityEngine;

public class AdXTracking
{

}
