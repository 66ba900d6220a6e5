/*
 * Shows a modal dialog from the "MessageBox" prefab. Show fills in the texts, wires the buttons
 * and stores the handler, which gets true for OK or false for Cancel before the box destroys
 * itself. While the box is enabled, InputProxy is switched off; Return and Escape act as OK and
 * Cancel.
 */
using UnityEngine;
using System;

public class MessageBox : MonoBehaviour
{
	public delegate void MessageBoxHandler(bool __result);

	public BitmapText txtOk;
	public GameObject btnOk;
	public BitmapText txtCancel;
	public GameObject btnCancel;
	public BitmapText txtMessage;

	MessageBoxHandler _handler;

	public static void Show(string __message, string __ok, string __cancel, MessageBoxHandler __handler)
	{
		MessageBox __prefab = (MessageBox)Resources.Load("MessageBox", typeof(MessageBox));
		MessageBox __box = (MessageBox)GameObject.Instantiate(__prefab, __prefab.transform.position, __prefab.transform.rotation);

		__box.txtMessage.text = __message;

		__box.txtOk.text = __ok;
		__box.btnOk.GetComponent<InputButton>().SetHandler(__box.OnOK);

		// With no cancel text, the cancel button is deactivated and OK moves to local x = 0.
		if (String.IsNullOrEmpty(__cancel))
		{
			__box.btnCancel.gameObject.SetActiveRecursively(false);

			Vector3 pos = __box.btnOk.transform.localPosition;
			pos.x = 0.0f;
			__box.btnOk.transform.localPosition = pos;
		}
		else
		{
			__box.txtCancel.text = __cancel;
			__box.btnCancel.GetComponent<InputButton>().SetHandler(__box.OnCancel);
		}

		__box._handler = __handler;
	}

	void OnEnable()
	{
		InputProxy.enabled = false;
	}

	void OnDisable()
	{
		InputProxy.enabled = true;
	}

	protected void Update()
	{
		if (Input.GetKeyDown(KeyCode.Return))
		{
			OnOK();
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnCancel();
		}
	}

	void OnCancel()
	{
		// Keeps Escape from closing a one-button box, so only OK can close it.
		if (!btnCancel.gameObject.active)
			return;

		if (_handler != null)
			_handler(false);

		Destroy(gameObject);
	}

	void OnOK()
	{
		if (_handler != null)
			_handler(true);

		Destroy(gameObject);
	}
}
