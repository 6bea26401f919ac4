/*
 * Declares a class whose only member is an empty constructor.
 */
using UnityEngine;

public class EmptyClass
{
	public EmptyClass ()
	{
	
	}
}
