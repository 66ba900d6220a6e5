using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sends named events to the handlers registered for them. It lives in the loaded level: created on
/// first use, and gone with its handlers when that level is unloaded.
/// </summary>
public class EventDispatcher : MonoBehaviour
{
	public delegate void EventHandler(string __event, object __param);
	
	private static EventDispatcher _instance;
	
	private Dictionary<string, List<EventHandler>> _handlers = new Dictionary<string, List<EventHandler>>();
	
	public static EventDispatcher Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = Support.CreateObject<EventDispatcher>("_EventDispatcher");
			}
			
			return _instance;
		}
	}
	
	/// <summary>
	/// Registers a handler for the event; a handler already registered for it stays once.
	/// </summary>
	public void AddHandler(string __event, EventHandler __handler)
	{
		List<EventHandler> __list;
		if (!_handlers.TryGetValue(__event, out __list))
		{
			__list = new List<EventHandler>();
			_handlers.Add(__event, __list);
		}
		
		if (!__list.Contains(__handler))
		{
			__list.Add(__handler);
		}
	}
	
	/// <summary>
	/// Calls every handler of the event, in the order they were added, with the event and param.
	/// </summary>
	public void SendEvent(string __event, object __param)
	{
		List<EventHandler> __list;
		if (!_handlers.TryGetValue(__event, out __list))
			return;
		
		// A copy, so handlers may add handlers while the event is sent.
		EventHandler[] __current = __list.ToArray();
		for (int i = 0; i < __current.Length; i++)
		{
			__current[i](__event, __param);
		}
	}
}
