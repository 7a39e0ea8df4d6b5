// Stand-in for the consent (privacy policy) SDK (an outside service, not rebuilt): the user counts as in the
// EU by the machine's region, and the consent dialog is printed and answered "no consent given".
// The region is, in order: the environment variable POLICY_REGION (e.g. "DE"), the region of the current
// culture, the region part of LC_ALL / LC_MESSAGES / LANG (e.g. "de_DE.UTF-8").
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class PolicyChecker
{
	private static readonly HashSet<string> EuMembers = new HashSet<string>
	{
		"AT", "BE", "BG", "HR", "CY", "CZ", "DK", "EE", "FI", "FR", "DE", "GR", "HU", "IE",
		"IT", "LV", "LT", "LU", "MT", "NL", "PL", "PT", "RO", "SK", "SI", "ES", "SE"
	};

	public static bool IsEuUser()
	{
		string region = Region();
		return region != null && EuMembers.Contains(region);
	}

	/// <summary>
	/// Prints the dialog and answers false (no consent) through onClose.
	/// </summary>
	public static void ShowDialog(bool showCloseButton, Action<bool> onClose)
	{
		Debug.Log("[Consent] dialog: \"We use your data to personalise ads. Do you agree?\" [Agree] [Disagree]"
			+ (showCloseButton ? " [Close]" : "") + " -> no consent given");
		if (onClose != null)
			onClose(false);
	}

	/// <summary>
	/// The two-letter region code in upper case, or null when none is known.
	/// </summary>
	internal static string Region()
	{
		string region = Environment.GetEnvironmentVariable("POLICY_REGION");
		if (IsCode(region))
			return region.ToUpperInvariant();
		try
		{
			region = RegionInfo.CurrentRegion.TwoLetterISORegionName;
			if (IsCode(region) && region != "IV" && region != "ZZ")
				return region.ToUpperInvariant();
		}
		catch (Exception)
		{
			// No region for the invariant culture.
		}
		foreach (string name in new[] { "LC_ALL", "LC_MESSAGES", "LANG" })
		{
			string locale = Environment.GetEnvironmentVariable(name);
			if (string.IsNullOrEmpty(locale))
				continue;
			int underscore = locale.IndexOf('_');
			if (underscore >= 0 && locale.Length >= underscore + 3)
			{
				region = locale.Substring(underscore + 1, 2);
				if (IsCode(region))
					return region.ToUpperInvariant();
			}
			break;
		}
		return null;
	}

	private static bool IsCode(string code)
	{
		return code != null && code.Length == 2 && char.IsLetter(code[0]) && char.IsLetter(code[1]);
	}
}
