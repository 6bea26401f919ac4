/// <summary>
/// Emotions of the hero. HAPPY to HYSTERIC are the rising fear of the run, in this order (a sheep
/// rider is one step more afraid: its sounds add 1 up to HYSTERIC). ANGRY is locked while Hermes is
/// caught, ONBULL is the face on the bull.
/// </summary>
public enum PlayerEmotions
{
	NORMAL,
	HAPPY,
	SUSPICIOUS,
	SCARY,
	HYSTERIC,
	ANGRY,
	ONBULL
}
