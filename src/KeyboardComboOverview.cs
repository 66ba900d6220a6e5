/*
 * Lets the arrow keys step a selection through the combo overview's buttons once that list has
 * been filled. Each step presses the newly selected button and launches its handler, and Escape
 * launches the quick button. SetupCoroutine arms the first key press and subscribes to the
 * container's scroll event. Update then keeps the selected button's y between the two height
 * limits by shifting the container's displacement. A scroll reported by the container clears
 * autoScroll, so the view is not pulled back until the next arrow press.
 */
using UnityEngine;
using System.Collections;

public class KeyboardComboOverview : MonoBehaviour {

	public	ComboOverview			comboOverview;
	public 	ScrollingContainer		scrollingContrainer;
	public	InputButton				quickButton;

	private	int						buttonListLength	=	0;
	private	int						currentButton		=	0;

	private bool					active				=	false;
	private	bool					firstKey			=	false;
	private	bool					autoScroll			=	false;
	
	private float					maxButtonHeigth		= 378f;
	private float					minButtonHeigth		=	39f;

	private void OnEnable () {
		StartCoroutine(SetupCoroutine());	//	COROUTINE CHECK IF COMBO OVERVIEW LOADED
	}

	private IEnumerator SetupCoroutine () {
	
		// Polls once per frame until the overview has at least one button, so firstKey is never
		// set while the list is empty.
		while(comboOverview.Buttons.Count == 0){
			
			yield return new WaitForEndOfFrame();
		}
		
		firstKey	=	true;
		
  		scrollingContrainer.scrollHandler += OnScroll;	
	}

	private void Update () {
		
		// A clicked button becomes the current index. If several report down, the last one in list
		// order wins. Once set, active stays true.
		for(int iCont = 0; iCont < comboOverview.Buttons.Count; iCont++){
			
			if(comboOverview.Buttons[iCont].down){
				
				if(currentButton != iCont){
					
					currentButton	= iCont;	
				}
				
				active	=	true;
			}
		}
		
		if(active){
		
			// The bounds checks keep currentButton within 0..Count-1, so pressing an arrow at
			// either end does nothing.
			if(InputProxy.GetKeyDown(KeyCode.UpArrow) && currentButton - 1 >= 0){

				autoScroll		= 	true;
				
				currentButton--;
				
				comboOverview.Buttons[currentButton].down	= true;		
			
				comboOverview.Buttons[currentButton].LaunchHandler();
				
			}
		
			if(InputProxy.GetKeyDown(KeyCode.DownArrow) && currentButton + 1 < comboOverview.Buttons.Count){
				
				autoScroll		= 	true;
				
				currentButton++;		
	
				comboOverview.Buttons[currentButton].down	= true;						
	
				comboOverview.Buttons[currentButton].LaunchHandler();
				
			}
			
		if(autoScroll){

			// With y = 20, displacement grows by 39 - 20 = 19. With y = 400, it changes by 378 -
			// 400 = -22. Between the limits, nothing moves.
			if(this.comboOverview.Buttons[currentButton].gameObject.transform.position.y < this.minButtonHeigth)
			{

				this.scrollingContrainer.displacement +=  this.minButtonHeigth - this.comboOverview.Buttons[currentButton].gameObject.transform.position.y ;
				

			}
			else if(this.comboOverview.Buttons[currentButton].gameObject.transform.position.y > this.maxButtonHeigth)
			{

					this.scrollingContrainer.displacement +=  this.maxButtonHeigth   - this.comboOverview.Buttons[currentButton].gameObject.transform.position.y ;
					

				}

			} 

		}
		
		if(InputProxy.GetKeyDown(KeyCode.Escape)){

			quickButton.LaunchHandler();	

		}
		
		// The first arrow press after setup does not move the index. It presses the button at
		// currentButton, which is 0 unless a click changed it.
		if(firstKey){
			
			if(InputProxy.GetKeyDown(KeyCode.UpArrow) || InputProxy.GetKeyDown(KeyCode.DownArrow) ){
				
				autoScroll		= 	true;
				
				comboOverview.Buttons[currentButton].down	= true;						
	
				comboOverview.Buttons[currentButton].LaunchHandler();
				
				active			=	true;
				
				firstKey		=	false;
			}
		}
	}

	/// <summary>
	/// Called by the container when it scrolls, so a manual scroll is not fought by the
	/// auto-scroll.
	/// </summary>
	private void OnScroll ( ScrollingContainer __container ) {
		
		autoScroll		= 	false;
	}
}
