// Stand-in for the label-design host (LabelManager2): the common base of everything a label file
// holds (format, properties, variables, objects, RF tag blocks): its settings as text, by key.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace LabelManager2
{
    /// <summary>
    /// One part of a label document; its settings are kept as the text of the label file, by key,
    /// in file order. Typed members read and write them.
    /// </summary>
    public abstract partial class LabelItem
    {
        /// <summary>The settings of this part, as they stand in the label file.</summary>
        public readonly Dictionary<string, string> Properties = new Dictionary<string, string>();

        /// <summary>The document this part belongs to (null while detached).</summary>
        internal Document Owner;

        protected string GetText(string key, string fallback = "")
        {
            string value;
            return Properties.TryGetValue(key, out value) ? value : fallback;
        }

        protected void SetText(string key, string value)
        {
            Properties[key] = value ?? string.Empty;
            if (Owner != null) Owner.IsModified = true;
        }

        protected int GetInt(string key, int fallback = 0)
        {
            int value;
            return int.TryParse(GetText(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : fallback;
        }

        protected void SetInt(string key, int value)
        {
            SetText(key, value.ToString(CultureInfo.InvariantCulture));
        }

        protected bool GetBool(string key, bool fallback = false)
        {
            string text = GetText(key, null);
            if (text == null) return fallback;
            return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase)
                || string.Equals(text, "yes", StringComparison.OrdinalIgnoreCase);
        }

        protected void SetBool(string key, bool value)
        {
            SetText(key, value ? "1" : "0");
        }
    }
}
