using UnityEngine;

public class ComboManager : MonoBehaviour {

	/// <summary>
	/// Миниальное количество приземлений для появления комбо, когда пройдено два объекта счет будет: 2-1, 3-2, где 1 и 2 - комбо
	/// </summary>
	private const int MIN_COMBO = 1;
	
	private static ComboManager instance;

	/// <summary>
	/// Комбо, сколько подряд приземлений без промаха - спавнится один раз
	/// </summary>
	private static Combo combo;
	private bool isActive;
	private int counter;
	private int point;
	
	private const float STADIUM_SILENCE_TIME = 9f;
	
	public static ComboManager GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
	}
	
	void Start () 
	{
		if(LevelController.IsMission)
			Disable ();
		else
			Enable ();
	}
	
	/// <summary>
	/// Приземлились на платформу
	/// </summary>
	public void AddPoint ()
	{
		// The landing count is recorded even when combo counting is disabled.
		GameInfo.GetInstance().JumpOnCount++;
		
		if ( !isActive ) return;

		counter++;
		
		// With MIN_COMBO 1, landings 1, 2, 3 give point 0, 1, 2; only point above 0 shows a combo.
		point = counter - MIN_COMBO;
		if (point > 0)
		{
			SpawCombo(point);
			ProcessComboObjectives(point);	
		}		
	}
	
	/// <summary>
	/// Текущий размер комбо
	/// </summary>
	/// <returns>Счет комбо</returns>
	public int GetPoint ()
	{
		return point;
	}
	
	/// <summary>
	/// Произошел промах или плохое приземление - сброс количества комбо, <see cref="EndCombo"/>
	/// </summary>
	public void EndCombo ()
	{
		// A miss without any landing since the last reset does nothing.
		if ( counter > 0 )
		{
			if ( point > 0 )
			{
				//рекорд
				if ( GameInfo.GetInstance ().ComboMax < point ) GameInfo.GetInstance ().ComboMax = point;
				if ( point >= 15 ) AchievementsListener.AddProgress(AchNames.HEADS_WILL_ROLL, 100);
				
				GameInfo.GetInstance ().ComboCount++;
				GameInfo.GetInstance ().ComboSum += point;
				int coins =  GetCoinsForCombo ( point );
				SpawEndCombo ( coins );
				GameInfo.GetInstance ().AddCoin ( coins );		
				GameInfo.GetInstance ().ComboCoinCount += coins;
				
				//Персонаж
				if ( GameInfo.GetInstance ().Player != null )
				{
					//Персонаж
					if ( GameInfo.GetInstance ().Player is Player )
					{
						if ( GameInfo.GetInstance ().ComboMaxPlayer < point ) 
						{
							GameInfo.GetInstance ().ComboMaxPlayer = point;
						}
						GameInfo.GetInstance ().ComboCountPlayer++;
						GameInfo.GetInstance ().ComboSumPlayer += point;
					}
					//Овца
					else if ( GameInfo.GetInstance ().Player is PlayerSheepRider )
					{
						if ( GameInfo.GetInstance ().ComboMaxSheep < point ) GameInfo.GetInstance ().ComboMaxSheep = point;
						GameInfo.GetInstance ().ComboCountSheep++;
						GameInfo.GetInstance ().ComboSumSheep += point;
					}
				}
			}
			// point is not reset here, so GetPoint and IsCombo keep the last value until the next
			// landing.
			counter = 0;
		}			
	}
	
	/// <summary>
	/// Я КОМБОВАТЕЛЬ ИЛИ НЕ КОМБОВАТЕЛЬ?
	/// </summary>
	/// <returns><c>true</c>, Комбо больше чем <see cref="MIN_COMBO"/>, <c>false</c> иначе.</returns>
	public bool IsCombo ()
	{
		return point > 0;
	}
	
	/// <summary>
	/// Порадовать комбой
	/// </summary>
	/// <param name="comboCount">Количество комбо</param>
	public void SpawCombo(int comboCount)
	{
		// The combo effect is reused while active and respawned after it has been deactivated.
		if (combo == null)
			GetComboPref ();
		else if (!combo.gameObject.active)
			GetComboPref ();
		combo.UpdateComboNumber (comboCount);
	}
	
	/// <summary>
	/// Если комбо нет то спаним его, иначе используем.
	/// </summary>
	private void GetComboPref ()
	{
		combo = (Combo)PlayObjectStorage.GetInstance ().CreatePlayObjectByName ("_effects/Combo", Vector3.zero, 
			Quaternion.identity, UIComponentCamera.GetInstance ().transform, false);
	}

	/// <summary>
	/// Порадовать итоговой комбой
	/// </summary>
	/// <param name="coins">Количество монет за комбо.</param>
	public void SpawEndCombo(int coins)
	{
		// Relies on SpawCombo having run earlier, which the point above 0 check in EndCombo
		// ensures.
		combo.UpdateCointNumber (coins);
	}

	/// <summary>
	/// Вычисляет колличество монет: (point*point, округленное вниз до кратного 5) + point*5, умноженное на множитель
	/// </summary>
	/// <returns>The coins for combo.</returns>
	/// <param name="comboPoints">Счет комбо.</param>
	private int GetCoinsForCombo(int comboPoints)
	{
		// Example: point 4 gives 16, rounded down to 15, plus 20 makes 35, then times the
		// multiplier.
		int coins = comboPoints*comboPoints;
		coins = coins - coins%5 + comboPoints*5;
		
		return coins * PropertiesResolverCoins.ValuePerComboMultiplier;
	}
	
	/// <summary>
	/// Подсчет комбо активен.
	/// </summary>
	public void Enable ()
	{
		isActive = true;
	}
	
	/// <summary>
	/// Отмена подсчета комбо.
	/// </summary>
	public void Disable ()
	{
		isActive = false;
	}
	
	public float StadiumTime {get; set;}
	
	void ProcessComboObjectives(int point)
	{
		// Objectives fire only when the running combo hits the exact value, once per landing.
		switch (point) 
		{
			case 3:
				ObjectiveController.Instance.ChangeProgressByName("e_1", 1);
				break;
			
			case 6:
				ObjectiveController.Instance.ChangeProgressByName("e_2", 1);
				break;
			
			case 9:
				ObjectiveController.Instance.ChangeProgressByName("e_3", 1);
				break;
			
			case 12:
				ObjectiveController.Instance.ChangeProgressByName("e_4", 1);
				break;
		}
		
		if (GameInfo.GetInstance().Player is PlayerSheepRider)
		{
			switch (point) 
			{
				case 2:
					ObjectiveController.Instance.ChangeProgressByName("f_1", 1);
					break;
				
				case 3:
					ObjectiveController.Instance.ChangeProgressByName("f_2", 1);
					break;
				
				case 5:
					ObjectiveController.Instance.ChangeProgressByName("f_3", 1);
					break;
				
				case 8:
					ObjectiveController.Instance.ChangeProgressByName("f_4", 1);
					break;
			}
		}
	}
	
	void Update () 
	{
		// Falls back to fixedDeltaTime when the frame time is 0, so the fade keeps advancing.
		this.StadiumTime += Time.deltaTime == 0 ? Time.fixedDeltaTime : Time.deltaTime;
		// Stadium volume fades linearly from 1 to 0 over 9 seconds and then stays silent.
		ObjectsSourcesStorage.Instance.AudioSourceStadium.volume = Mathf.Lerp (1f, 0f, Mathf.Min(1, this.StadiumTime/STADIUM_SILENCE_TIME) );
	}
}
