/*
 * Save-me menu shown when the player can be revived. ShowMenu opens the marketplace with the
 * spendable coins, shows the skip and save-me buttons and hides the pause button. HideMenu hides
 * the buttons and, unless skip is set, starts WaitForMarket, which closes the marketplace one
 * second later and brings the pause button back.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Меню возвождения.
/// </summary>
public class SaveMeMenu : MonoBehaviour 
{
    #region variables

    private static SaveMeMenu instance;

    #endregion

    public SaveMeMenu() : base() 
    {

    }

    public static SaveMeMenu GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    #region class methods

    public void ShowMenu()
    {
        MarketPlace.Instance.Show(GameInfo.GetTotalCoin() - GameInfo.GetInstance().GetTotalCoinObjectives());
        SkipButton.GetInstance().Show();
        
        // The pause button may not exist in the scene, so its instance is checked first.
        if (InGamePauseButton.GetInstance())
            InGamePauseButton.GetInstance().Hide();
            
        SaveMeButton.GetInstance().Show();

        SkipButton.GetInstance().Show();
    }

    public void HideMenu(bool skip = false)
    {
        SkipButton.GetInstance().Hide();
        SaveMeButton.GetInstance().Hide();

        SkipButton.GetInstance().Hide();

        if (!skip)
        {
            // The coroutine runs on this component, so the delayed close only happens while this
            // object stays active.
            StartCoroutine(WaitForMarket());
        }
    }

    private IEnumerator WaitForMarket()
    {
        yield return new WaitForSeconds(1.0f);
        MarketPlace.Instance.Hide();

        if (InGamePauseButton.GetInstance())
            InGamePauseButton.GetInstance().Show();
    }

    #endregion
}
