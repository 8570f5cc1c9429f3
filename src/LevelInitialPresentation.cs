/*
 * Shows the level instructions object and has its ChallengeInstruction component fill it in; that
 * component must be on the same object.
 */
using UnityEngine;
using MagicArrow.Domain;

public class LevelInitialPresentation : MonoBehaviour 
{

	public GameObject levelInstructions;
    
	public void ShowStageInstructions(Level levelSettings)
	{
		this.levelInstructions.SetActive(true);

		ChallengeInstruction challengeInstruction = this.levelInstructions.GetComponent<ChallengeInstruction>();
		challengeInstruction.DisplayChallengeInstruction(levelSettings);
	}

}
