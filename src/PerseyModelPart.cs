/// <summary>
/// Named objects of Perseus' model (ModelSheme named object indices). BackTop, where the cloak
/// hangs, is index 1 as in the player's models (Cmp_PlayerVisual hangs the cloak on 1).
/// </summary>
public enum PerseyModelPart
{
	BackTop = 1
}
