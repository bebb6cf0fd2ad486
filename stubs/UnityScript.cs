// Stand-ins for the UnityScript runtime (UnityScript.Lang), which can't be had here: only the members the
// scripts call.
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;

namespace UnityScript.Lang {
	public class Array : ArrayList {
		public System.Array ToBuiltin(System.Type type) => ToArray(type);
	}

	// As in the script language, these read the number at the start of the string.
	public class UnityBuiltins {
		public static float parseFloat(string s) {
			Match m = Regex.Match(s, @"^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?");
			return m.Success ? float.Parse(m.Value, CultureInfo.InvariantCulture) : float.NaN;
		}

		public static int parseInt(string s) => int.Parse(Regex.Match(s, @"^\s*[-+]?\d+").Value);
	}
}
