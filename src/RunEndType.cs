/// <summary>
/// How a run ended, as reported to analytics ("finish_type").
/// </summary>
public enum RunEndType
{
	Death
}
