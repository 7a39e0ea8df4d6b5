// Stand-in for the Amplitude analytics SDK (an outside service, not rebuilt): nothing is sent anywhere;
// each event and each set of user properties is printed to the console (through Debug.Log).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Amplitude
{
	private static Amplitude instance;

	public static Amplitude Instance
	{
		get { return instance ?? (instance = new Amplitude()); }
	}

	/// <summary>
	/// Prints "[Amplitude] event NAME".
	/// </summary>
	public void logEvent(string eventName)
	{
		Debug.Log("[Amplitude] event " + eventName);
	}

	/// <summary>
	/// Prints "[Amplitude] event NAME {key: value, ...}".
	/// </summary>
	public void logEvent(string eventName, IDictionary<string, object> eventProperties)
	{
		Debug.Log("[Amplitude] event " + eventName + " " + Format(eventProperties));
	}

	/// <summary>
	/// Prints "[Amplitude] user properties {key: value, ...}".
	/// </summary>
	public void setUserProperties(IDictionary<string, object> properties)
	{
		Debug.Log("[Amplitude] user properties " + Format(properties));
	}

	private static string Format(IDictionary<string, object> properties)
	{
		if (properties == null)
			return "{}";
		return "{" + string.Join(", ", properties.Select(p => p.Key + ": " + FormatValue(p.Value))) + "}";
	}

	private static string FormatValue(object value)
	{
		if (value == null)
			return "null";
		var formattable = value as IFormattable;
		return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
	}
}
