/// <summary>
/// Has no behaviour: Initialize is empty and nothing else is defined.
/// </summary>
public class Cmp_SleepWhileCreating : ComponentBase
{
    public override void Initialize(bool firstInit)
	{}
}
