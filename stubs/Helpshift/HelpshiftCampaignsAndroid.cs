// Stand-in for the Helpshift Campaigns Android bridge (HelpshiftCampaignsAndroid): it keeps the properties it is given.
using System;
using System.Collections.Generic;

namespace Helpshift.Campaigns
{
	public class HelpshiftCampaignsAndroid
	{
		/// <summary>The properties given so far, by key (one native SDK per app, so one store for every bridge).</summary>
		public static readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

		public bool AddProperty(string key, int value) { return Keep(key, value); }
		public bool AddProperty(string key, string value) { return Keep(key, value); }
		public bool AddProperty(string key, bool value) { return Keep(key, value); }
		public bool AddProperty(string key, DateTime value) { return Keep(key, value); }

		/// <summary>Keeps each property of a supported type (int, string, bool, DateTime) and gives back the keys kept.</summary>
		public string[] AddProperties(Dictionary<string, object> values)
		{
			List<string> kept = new List<string>();
			foreach (KeyValuePair<string, object> entry in values)
			{
				if ((entry.Value is int || entry.Value is string || entry.Value is bool || entry.Value is DateTime) && Keep(entry.Key, entry.Value))
				{
					kept.Add(entry.Key);
				}
			}
			return kept.ToArray();
		}

		static bool Keep(string key, object value)
		{
			if (string.IsNullOrEmpty(key))
			{
				return false;
			}
			Properties[key] = value;
			return true;
		}
	}
}
