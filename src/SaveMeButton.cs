/*
 * Resurrect button of the save-me menu. Show registers the button and plays its animation. It also
 * dims the button when spendable coins are below the resurrection cost; spendable coins are the
 * total minus coins counted for objectives. Click then either pays the cost and resurrects the
 * player once, or opens MarketDialog with the missing amount.
 */
using UnityEngine;

public class SaveMeButton : BoxButton
{
    #region variables

    protected static SaveMeButton instance = null;

    private const string BUYCLICK = "Market/Buy";
    /// <summary>
    /// Static flag set by a successful purchase and cleared by Show, so each showing allows only
    /// one resurrection.
    /// </summary>
    private static bool isResurrect;

    private static int buyIndex;

    [SerializeField]
    private ResurrectButtonAnim resurrectButtonAnim;

    #endregion

    public SaveMeButton() : base() 
    {
    }

    private void Awake()
    {
        instance = this;
        Hide();
        // The buy sound folder is looked up once here and reused on every purchase.
        buyIndex = SoundsManager.Instance.GetFolderIndex(BUYCLICK);
    }       

    /// <summary>
    /// получить экземпляр кнопки.
    /// </summary>
    /// <returns></returns>
    public static SaveMeButton GetInstance()
    {
        return instance;
    }

    public bool IsResurrect
    {
        get
        {
            return isResurrect;
        }
    }

    #region class methods

    public void Show()
    {
        isResurrect = false;
        BoxButtonListener.GetInstance().AddButton(this, 1);

        if (resurrectButtonAnim != null)
        {
            resurrectButtonAnim.gameObject.SetActiveRecursively(true);
            resurrectButtonAnim.Play();
        }

        // блеклый значок, если не достаточно монет на покупку
        if (GameInfo.GetTotalCoin() - GameInfo.GetInstance().GetTotalCoinObjectives() < PlayerRevival.Instance.GetResurrectCost())
        {
            resurrectButtonAnim.SetOpacity(PlayerRevival.Instance.IconOpacity);
        }
        else
        {
            resurrectButtonAnim.SetOpacity(1.0f);
        }
    }

    public void Hide()
    {
        BoxButtonListener listener = BoxButtonListener.GetInstance();
        if (listener != null)
            listener.RemoveButton(this);

        if (resurrectButtonAnim != null)
        {
            resurrectButtonAnim.Hide();
        }
    }

    #endregion

    #region BoxButton methods

    public override void Down()
    {
        resurrectButtonAnim.Press();
    }

    public override void Click()
    {
        resurrectButtonAnim.Release();
        
        // A second click after paying does nothing until the next Show.
        if (isResurrect)
        {
            return;
        }

        // если хватает бабла, то покупаем и холостим, соотв
        if (GameInfo.GetTotalCoin() - GameInfo.GetInstance().GetTotalCoinObjectives() >= PlayerRevival.Instance.GetResurrectCost())
        {
            // The market display receives the spendable coins left after paying. Example: a total
            // of 150, objectives of 30 and a cost of 100 show 20.
            MarketPlace.Instance.SetCoin(GameInfo.GetTotalCoin() - PlayerRevival.Instance.GetResurrectCost() - GameInfo.GetInstance().GetTotalCoinObjectives(), false, false);
            GameInfo.PurchaseForCoin(PlayerRevival.Instance.GetResurrectCost());

            // Keeps the start-of-run total from exceeding the new, lower total after the purchase.
            if (GameInfo.GetInstance().GetTotalCoinInStart() > GameInfo.GetTotalCoin())
            {
                GameInfo.GetInstance().SetTotalCoinInStart(GameInfo.GetTotalCoin());
            }

            SoundsPlayer.Instance.PlayFolder(UISourcesStorage.Instance.AudioSourceClick, buyIndex, QueueType.NotEnqueueForce);

            // Set before Resurrect and HideMenu run.
            isResurrect = true;
            PlayerRevival.Instance.Resurrect();
            SaveMeMenu.GetInstance().HideMenu();            
        }
        else
        {
            // Passes the shortfall to the dialog. Example: a cost of 100, a total of 120 and
            // objectives of 30 give 10.
            MarketDialog.Instance.Show(PlayerRevival.Instance.GetResurrectCost() - GameInfo.GetTotalCoin() + GameInfo.GetInstance().GetTotalCoinObjectives());
        }
    }

    public override void Out()
    {
        resurrectButtonAnim.Release();
    }

    #endregion
}
