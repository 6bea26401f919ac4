/*
 * Picks the kind of dropped bonus by weighted chance, using five kinds indexed by the constants
 * below. The lazy singleton copies its weights from DropBonus.Instance when first accessed. The
 * enable flags act as one-draw exclusions: every GetRandomBonus call resets them to defaultEnable.
 */
using UnityEngine;
using System;

public class DropRandomizer
{
	public const int bonusCount = 5;
	
	public const int NOTHING = 0;
	public const int MAGNET = 1;
	public const int SHIELD = 2;
	public const int HEART = 3;
	public const int COIN = 4;
	
	/// <summary>
	/// Indexed by the kind constants; bonusCount must match their number.
	/// </summary>
	float[] bonusChance = new float[bonusCount];
	bool[] enableBonus = new bool[bonusCount];
	bool[] defaultEnable = new bool[bonusCount];
	
	/// <summary>
	/// Needs DropBonus.Instance to be set already, or this throws.
	/// </summary>
	DropRandomizer()
	{
		bonusChance[NOTHING] = DropBonus.Instance.nothingChance;
		bonusChance[MAGNET] = DropBonus.Instance.magnetChance;
		bonusChance[SHIELD] = DropBonus.Instance.shieldChance;
		bonusChance[HEART] = DropBonus.Instance.heartChance;
		bonusChance[COIN] = DropBonus.Instance.coinChance;
		
		defaultEnable[NOTHING] = true;
		defaultEnable[MAGNET] = true;
		defaultEnable[SHIELD] = true;
		defaultEnable[HEART] = true;
		defaultEnable[COIN] = true;
		
		for (int i = 0; i < bonusCount; i++)
			enableBonus[i] = defaultEnable[i];
	}
	
	static DropRandomizer instance = null;
	public static DropRandomizer Instance
	{
		get
		{
			if (instance == null)
				instance = new DropRandomizer();
			return instance;
		}
	}
	
	public void SetEnableBonus(int bonus, bool enable)
	{
		if (bonus < 0 || bonus >= enableBonus.Length)
			return;
		
		enableBonus[bonus] = enable;
	}
	
	public bool GetEnableBonus(int bonus)
	{
		if (bonus < 0 || bonus >= enableBonus.Length)
			return false;
		
		return enableBonus[bonus];
	}
	
	/// <summary>
	/// Example with default weights 0.2, 0.2, 0.2, 0.1, 0.3 and shield excluded: the total is 0.8,
	/// and the ranges are nothing [0, 0.2), magnet [0.2, 0.4), heart [0.4, 0.5), coin [0.5, 0.8),
	/// so a roll of 0.5 picks coin. A roll equal to the total, or having no kind enabled, falls
	/// through to NOTHING.
	/// </summary>
	public int GetRandomBonus()
	{
		float totalChance = 0;
		int realCount = 0;
		int[] enableBonusNumber = new int[bonusCount];
		for (int i = 0; i < bonusCount; i++)
		{
			if (enableBonus[i])
			{
				totalChance += bonusChance[i];
				enableBonusNumber[realCount++] = i;
			}
		}
		// Flags are restored before the roll; the chosen set is already held in enableBonusNumber.
		for (int i = 0; i < enableBonus.Length; i++)
			enableBonus[i] = defaultEnable[i];
		float chance = UnityEngine.Random.Range(0f, totalChance);
		
		float sumChance = 0;
		for (int i = 0; i < realCount; i++)
		{
			if (chance >= sumChance && chance < sumChance + bonusChance[enableBonusNumber[i]])
				return enableBonusNumber[i];
			sumChance += bonusChance[enableBonusNumber[i]];
		}
		return NOTHING;
	}
	
	/// <summary>
	/// Draws 10000 times and logs how often each kind came up, in index order.
	/// </summary>
	public void Test()
	{
		int[] count = new int[bonusCount];
		for (int i = 0; i < 10000; ++i)
		{
			count[GetRandomBonus()]++;
		}
		
		Debug.Log("--------------DropRandomizer.Test()---------------");
		for (int i = 0; i < bonusCount; i++)
			Debug.Log(count[i]);
	}
}
