// Stand-in for the outside framework's Ixlelin.Framework.Data: only the members that the screen calls.
using System;
using System.Collections.Generic;
using System.Text;

namespace Ixlelin.Framework.Data
{
    /// <summary>Splits "key=value" pieces; with DecodeBase64 each piece is decoded before it is split.</summary>
    public class Spliter
    {
        private readonly string _Text;
        private readonly Dictionary<string, string> _Values = new Dictionary<string, string>();

        public Spliter(string text) { _Text = text ?? ""; }

        public char Separator { get; set; }
        public char Separatorb { get; set; }
        public bool DecodeBase64 { get; set; }

        /// <summary>The value of a key; "" when the key is missing.</summary>
        public string this[string key]
        {
            get
            {
                string value;
                return _Values.TryGetValue(key, out value) ? value : "";
            }
        }

        public void Split()
        {
            foreach (string piece in _Text.Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries))
            {
                string text = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(piece)) : piece;
                int at = text.IndexOf(Separatorb);
                if (at >= 0) { _Values[text.Substring(0, at)] = text.Substring(at + 1); }
            }
        }
    }
}
