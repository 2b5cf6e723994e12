using System;
using System.Collections.Generic;
using System.Globalization;

// One event: its name and its parameters, converted to the type that the handler asks for.
public class EventBase
{
	public string EventName;
	private Dictionary<string, object> eventParam;

	public EventBase(string eventName, Dictionary<string, object> eventParam)
	{
		EventName = eventName;
		this.eventParam = eventParam;
	}

	public T GetParamValue<T>(string key, T defaultValue)
	{
		T value;
		return TryGetParamValue(key, out value) ? value : defaultValue;
	}

	// False when the parameter is absent, null or can't be turned into T.
	public bool TryGetParamValue<T>(string key, out T value)
	{
		object raw;
		value = default(T);
		if (eventParam == null || !eventParam.TryGetValue(key, out raw) || raw == null)
			return false;
		try {
			value = (T) Convert.ChangeType(raw, typeof(T), CultureInfo.InvariantCulture);
			return true;
		} catch (FormatException) {
			return false;
		} catch (InvalidCastException) {
			return false;
		}
	}
}
