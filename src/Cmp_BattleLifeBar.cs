using UnityEngine;

/// <summary>
/// The two life bars of the Hermes tap battle, each a row of teeth: the share of teeth shown is the
/// share of health left (of the hero on one bar, of Hermes on the other). Updated when the battle
/// starts and after every blow either way.
/// </summary>
public class Cmp_BattleLifeBar : ComponentBase, IBattleGermesListener
{
	[SerializeField]
	private GameObject[] perseyTeeth = new GameObject[0];

	[SerializeField]
	private GameObject[] germesTeeth = new GameObject[0];

	public override void Initialize(bool firstInit)
	{
		// The battle's listener list may be made after this part's first init, so this is done on
		// every init; AddListener ignores a repeat.
		Cmp_BattleGermesGame battle = playObject.GetComponent<Cmp_BattleGermesGame>();
		if (battle != null)
		{
			battle.AddListener(this);
		}
	}

	/// <summary>
	/// Shows the given health of the hero and of Hermes against their full health.
	/// </summary>
	public void SetTooth(int perseyHealth, int germesHealth)
	{
		Cmp_BattleGermesGame battle = Cmp_BattleGermesGame.Instance;
		int perseyMax = battle != null ? battle.PerseyHealthMax : perseyHealth;
		int germesMax = battle != null ? battle.GermesHealthMax : germesHealth;

		ShowTeeth(perseyTeeth, perseyHealth, perseyMax);
		ShowTeeth(germesTeeth, germesHealth, germesMax);
	}

	public void BattleGermesEvent(Cmp_BattleGermesGame.BattleEvent battleEvent, object data)
	{
		switch (battleEvent)
		{
			case Cmp_BattleGermesGame.BattleEvent.Attak:
			case Cmp_BattleGermesGame.BattleEvent.Damage:
				Cmp_BattleGermesGame battle = Cmp_BattleGermesGame.Instance;
				SetTooth(battle.PerseyHealthCurrent, battle.GermesHealthCurrent);
				break;
		}
	}

	/// <summary>
	/// Shows health / maxHealth of the teeth, rounded up, so any health left shows a tooth.
	/// </summary>
	private static void ShowTeeth(GameObject[] teeth, int health, int maxHealth)
	{
		int count = teeth.Length;
		int shown = maxHealth > 0 ? Mathf.CeilToInt(count * Mathf.Clamp01((float)health / maxHealth)) : 0;
		for (int i = 0; i < count; i++)
		{
			if (teeth[i] != null)
			{
				teeth[i].SetActiveRecursively(i < shown);
			}
		}
	}
}
