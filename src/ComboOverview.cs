/*
 * Fills a scrolling list with one button per combo in BallManager's list once the "CombosAssigned"
 * event arrives, cloning a template child and writing each combo's score and name on it. A press
 * demos that combo and leaves only the pressed button down, recoloring every label from its down
 * flag with two shared materials. Any scroll calls Cancel on all buttons, and the quit handler
 * fades out to the main menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComboOverview : MonoBehaviour
{
	/// <summary>
	/// Filled in combo order by OnCombosAssigned; OnComboButton and OnScroll both walk it.
	/// </summary>
	private List<InputButton> buttons = new List<InputButton>();
	public List<InputButton> Buttons { get { return buttons; } }
	
	/// <summary>
	/// Made once from the first label's shared material and then reused by every button, so
	/// switching a label only swaps which of the two it points at.
	/// </summary>
	private Material txtUpMaterial;
	private Material txtDownMaterial;
	
	public Color txtUpColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	public Color txtDownColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	
	GameObject _textDesc;




	void OnEnable()
	{
		EventDispatcher.Instance.AddHandler("CombosAssigned", OnCombosAssigned);
	}
	
	private void OnCombosAssigned(string __event, object __param)
	{
		var container = GetComponent<ScrollingContainer>();
		// Subscribed here rather than in OnEnable, so scrolling has no effect until the combos
		// exist.
		container.scrollHandler += OnScroll;
		
		var combos = BallManager.Instance.combos;
		
		Transform template = transform.Find("ButtonTemplate");
		
		for(int c = 0; c < combos.Count; ++c)
		{
			var combo = combos[c];
			Transform button = container.AddEntry(template, combo.name);
			button.Find("NUM").GetComponent<TextMesh>().text = combo.score + "p";
			
			var txtMesh = button.Find("TXT").GetComponent<TextMesh>();
			txtMesh.text = combo.name;
			
			// Only the first loop pass finds these null, so later labels never create more
			// materials.
			if (txtUpMaterial == null)
			{
				txtUpMaterial = new Material(txtMesh.renderer.sharedMaterial);
				txtUpMaterial.SetColor ("_Color", txtUpColor); 
			}
			if (txtDownMaterial == null)
			{
				txtDownMaterial = new Material(txtMesh.renderer.sharedMaterial);
				txtDownMaterial.SetColor ("_Color", txtDownColor); 
			}
			
			txtMesh.renderer.sharedMaterial = txtUpMaterial;
			
			var inputButton = button.GetComponent<InputButton>();
			inputButton.enabled   = true;
			inputButton.data      = combo;
			inputButton.SetHandler(OnComboButton);
			
			this.buttons.Add(inputButton);
		}
		
		// Removed only after every clone is made, so the template itself never shows up as an
		// entry.
		GameObject.Destroy(template.gameObject);
	}
	
	private void OnComboButton()
	{
		// _textDesc is assigned in Start, so this handler needs Start to have run first.
		_textDesc.active = false;
		
		// button action
		if (InputButton.current.down)
		{
			var combo = InputButton.current.data as BallCombo;
			BallManager.Instance.DemoCombo(combo);
			
			foreach(var button in buttons)
			{
				// The other buttons are forced up, then every label is recolored from its flag, so
				// only the pressed one shows the down color.
				if (button != InputButton.current)
					button.down = false;
				
				var mesh = button.transform.Find("TXT").GetComponent<TextMesh>();
				mesh.renderer.sharedMaterial = button.down ? txtDownMaterial : txtUpMaterial;
			}
		}
		// cancel action
		else
			InputButton.current.down = true;
	}
	
	public void OnQuitButton()
	{
		AudioController.StopVocal();
		ScreenFade.Instance.FadeIn( delegate {
			Application.LoadLevel("MainMenu");
			ScreenFade.Instance.FadeOut(null);
		}, true);
	}
	
	
	void Start () {
	
				_textDesc = GameObject.Find("TextAnchor/DESC").gameObject;
	}
	
	

	
	
	
	private void OnScroll(ScrollingContainer __container)
	{
		// Cancel is called on every button for each scroll callback.
		for (int i=0; i < buttons.Count; i++)
		{
			buttons[i].Cancel();
		}
	}
}
