/*
 * Shows the points popup at the end of a turn. ShowPointsEndOfTurn stores the turn's EndOfTurnVM,
 * shows the base points, and picks an Animator state from whether bonuses, traps, both or neither
 * were hit. BonusEndShow and TrapEndShow later swap in the final total and ask the Animator to
 * hide the popup. HidePoints then removes it.
 */
using UnityEngine;
using UnityEngine.UI;
using MagicArrow.Presentation.LocalResources;
using MagicArrow.Presentation.Model.GameStage;

public class PointEarned : MonoBehaviour
{
	public Text pointsText;

    public GameObject Bonus;
    public Text BonusMultiplyText;
    public Text BonusValueText;

    public GameObject Trap;
    public Text TrapMultiplyText;
    public Text TrapValueText;

    Animator ParentAnimator;
    EndOfTurnVM VM;
    
    void Awake()
    {
        // The Animator on this same object; every display step drives it through bool parameters.
        ParentAnimator = GetComponent<Animator>();
    }

    public void ShowPointsEndOfTurn(EndOfTurnVM vm)
    {
        Bonus.SetActive(false);
        Trap.SetActive(false);

        VM = vm;

        pointsText.text = string.Format("{0}{1}",
            vm.GamePointsTotal > 0 ? "" : "",
            vm.GamePointsTotal);

        // MULTIPLE EVENTS
        if (VM.BonusHitCount > 0 && VM.TrapHitCount > 0)
        {
            // When both were hit, both panels are filled but only the combined ShowTrapBonus state
            // is set, not ShowBonus or ShowTrap.
            ActivateBonus(false);
            ActivateTrap(false);
            ParentAnimator.SetBool("ShowTrapBonus", true);
        }
        // ONLY BONUS
        else if (VM.BonusHitCount > 0)
        {
            ActivateBonus(true);
        }
        // ONLY TRAP
        else if (VM.TrapHitCount > 0)
        {
            ActivateTrap(true);
        }
        // NO EVENTS
        else
        {
            ParentAnimator.SetBool("HidePoints", true);
        }
    }

    /// <summary>
    /// Reads the stored VM, so it works only after ShowPointsEndOfTurn; it shows the points after
    /// bonus and trap, then sets HidePoints.
    /// </summary>
    public void BonusEndShow() 
    {
        pointsText.text = string.Format("{0}{1}",
            VM.GamePointsWithBonusAndTrap > 0 ? "" : "",
            VM.GamePointsWithBonusAndTrap);

        ParentAnimator.SetBool("HidePoints", true);
    }

    void ActivateTrap(bool ActivateAnimation) 
    {
        Trap.SetActive(true);
        TrapValueText.text = VM.TrapHitTotalLostPoints.ToString();
        TrapMultiplyText.text = string.Format(GamePlayMessages.TrapMultiplyText, VM.TrapHitCount);
        
        if (ActivateAnimation)
        {
            ParentAnimator.SetBool("ShowTrap", true);
        }
    }

    void ActivateBonus(bool ActivateAnimation) 
    {
        Bonus.SetActive(true);
        BonusMultiplyText.text = string.Format(GamePlayMessages.BonusMultiplyText, VM.BonusHitCount);
        BonusValueText.text = VM.BonusHitTotalEarnedPoints.ToString();

        if (ActivateAnimation)
        {
            ParentAnimator.SetBool("ShowBonus", true);
        }
    }

    public void TrapEndShow()
    {
        pointsText.text = string.Format("{0}{1}",
            VM.GamePointsWithBonusAndTrap > 0 ? "" : "",
            VM.GamePointsWithBonusAndTrap);

        ParentAnimator.SetBool("HidePoints", true);
    }

    public void HidePoints()
    {
        this.gameObject.SetActive(false);
        // The popup vanishes at once and its object is destroyed half a second later.
        Destroy(this.gameObject, 0.5f);
    }


}
