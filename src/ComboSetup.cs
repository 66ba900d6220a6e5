/*
 * Starts the combo overview scene in order: load the GUI scene additively, wait frames, set up
 * balls and demo mode, assign combos, then send "CombosAssigned" so the overview builds its
 * buttons.
 */
using UnityEngine;
using System.Collections;




public class ComboSetup : BaseSetup {
	
	IEnumerator Start () {
		
		Ball.pauseAll = false;
		Application.LoadLevelAdditive("ComboOverview_GUI");
		// One frame passes so the additively loaded objects exist before the event is sent.
		yield return null;
		
		AudioController.PlayVocal(AudioController.VocalGame.triksOversikt,0.0f);
		
		yield return null;
		AudioController.StopVocal();
		
		SetupBalls();
		SetupComboMessages();
		BallManager.Instance.mode = BallManager.Mode.Demo;
		GameSetup.SetupGameCombos();
		
		EventDispatcher.Instance.SendEvent("CombosAssigned",null);
		
		// After two seconds the vocal is played again, this time without the 0.0f argument.
		yield return new WaitForSeconds(2);
		AudioController.PlayVocal(AudioController.VocalGame.triksOversikt);
	}
	
	void OnDestroy()
	{
		AudioController.StopVocal();
	}
}
