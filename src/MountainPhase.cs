/// <summary>
/// What the right mountain shows: only its body, the body with the head and hand, or nothing.
/// </summary>
public enum MountainPhase
{
	Hide,
	Body,
	HeadHand
}
