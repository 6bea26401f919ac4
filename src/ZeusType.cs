/// <summary>
/// How Zeus shows up in the background: calm, angry, or throwing lightning.
/// </summary>
public enum ZeusType
{
	Casual,
	Angry,
	Lightnig
}
