/*
 * A spectator that never changes its look: Refresh and Disable do nothing.
 */
using UnityEngine;

public class SingleSpectator : Spectator
{
	public override void Refresh()
	{
	}
	
	public override void Disable()
	{
	}
}
