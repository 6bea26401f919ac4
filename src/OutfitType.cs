/// <summary>
/// The slot an outfit is worn in.
/// </summary>
public enum OutfitType
{
	HELMET
}
