using UnityEngine;
using System.Collections.Generic;
namespace Helpshift.Campaigns
{
    public class HelpshiftCampaigns
    {
        private static HelpshiftCampaigns instance = null;

        private static HelpshiftCampaignsAndroid nativeSdk;

        //Private Constructor.
        private HelpshiftCampaigns ()
        {
        }

        /// <summary>
        /// Lazily creates the wrapper and its Android bridge together on first call; not
        /// synchronized, so first use should happen from one thread.
        /// </summary>
        public static HelpshiftCampaigns getInstance ()
        {
            if (instance == null)
            {
                instance = new HelpshiftCampaigns ();
                // The bridge is static and created only here, so AddProperty calls made before
                // getInstance would hit a null bridge.
                nativeSdk = new HelpshiftCampaignsAndroid ();
            }
            return instance;
        }

        /// <summary>
        /// Adds int property value.
        /// </summary>
        /// <param name="key">Property name/param name/key</param>
        /// <param name="value">Property value</param>
        /// <returns>bool</returns>
        public bool AddProperty(string key, int value)
        {
            // Each overload forwards straight to the native bridge and returns its result
            // unchanged.
            return nativeSdk.AddProperty(key, value);
        }

        /// <summary>
        /// Add string property value.
        /// </summary>
        /// <param name="key">Property name/param name/key</param>
        /// <param name="value">Property value</param>
        /// <returns>bool</returns>
        public bool AddProperty(string key, string value)
        {
            return nativeSdk.AddProperty(key, value);
        }

        /// <summary>
        /// Add bool property value.
        /// </summary>
        /// <param name="key">Property name/param name/key</param>
        /// <param name="value">Property value</param>
        /// <returns>bool</returns>
        public bool AddProperty(string key, bool value)
        {
            return nativeSdk.AddProperty(key, value);
        }

        /// <summary>
        /// AddProperty(string key, DateTime value)
        /// </summary>
        /// <param name="key">Property name/param name/key</param>
        /// <param name="value">Property value</param>
        /// <returns>bool</returns>
        public bool AddProperty(string key, System.DateTime value)
        {
            return nativeSdk.AddProperty(key, value);
        }

        /// <summary>
        /// AddProperties( Dictionary&lt;string, object&gt; value)
        /// </summary>
        public string[] AddProperties(Dictionary<string, object> value)
        {
            return nativeSdk.AddProperties(value);
        }

    }
}
