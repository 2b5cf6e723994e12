using System;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

// Hands the events that the phone sends as JSON to the handlers registered for their names.
public class EventManager : SingleBehaviour<EventManager>
{
	// Key -> event name. The scripts add their own events; these are the ones read before that.
	public Dictionary<string, string> EVENT_LIST = new Dictionary<string, string> {
		{ "swipe", "swipe" },
		{ "touch_start", "touch_start" },
		{ "touch_end", "touch_end" },
		{ "double_touch", "touch_double" },
		{ "location", "location" }
	};

	private Dictionary<string, List<Action<EventBase>>> handlers = new Dictionary<string, List<Action<EventBase>>>();

	public void RegisterHandler(string eventName, Action<EventBase> handler)
	{
		if (!handlers.ContainsKey(eventName))
			handlers.Add(eventName, new List<Action<EventBase>>());
		handlers[eventName].Add(handler);
	}

	// Reads {"eventName":NAME,"eventParam":{...}} and calls each handler of NAME.
	public void DispatchEvent(string json)
	{
		Dictionary<string, object> message = JsonReader.Deserialize(json, typeof(Dictionary<string, object>)) as Dictionary<string, object>;
		object eventName, eventParam;
		List<Action<EventBase>> list;
		if (message == null || !message.TryGetValue("eventName", out eventName) || eventName == null || !handlers.TryGetValue(eventName.ToString(), out list))
			return;
		message.TryGetValue("eventParam", out eventParam);
		EventBase e = new EventBase(eventName.ToString(), eventParam as Dictionary<string, object>);
		foreach (Action<EventBase> handler in list.ToArray())
			handler(e);
	}
}
