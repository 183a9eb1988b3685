/*
 * Holds a copy of the command-line arguments, looks up the value that follows a switch, and
 * records in static state whether the last Init received no arguments.
 */
using System;
using System.Linq;

namespace LormeNix.TransferCenter.Logic {
	internal sealed class TransferCenterArgs {
		private static int _productindex = -1;
		private string[] _args;

		public TransferCenterArgs() {
			_args = new string[0];
		}

		public static bool Argsran { get; set; }
		public static int Productindex { get { return _productindex; } set { _productindex = value; } }
		public int Count {
			get { return _args.Length; }
		}

		public string this[int index] => _args[index];

		public string CMDParamVal(string CMDparam) {
			// Matching is by case-insensitive substring. For { "-Product", "X" } and "product",
			// index 0 + 1 = 1 gives "X"; no match gives -1 + 1 = 0, and a switch in the last
			// position gives Length, so both return null.
			int argidx = Array.FindIndex(_args, t => t.IndexOf(CMDparam, StringComparison.InvariantCultureIgnoreCase) >= 0) + 1;
			return argidx > 0 && argidx < _args.Length ? _args[argidx] : null;
		}

		public void Init(string[] args) {
			_args = args.ToArray();
			if (Count > 0) {
				Argsran = false;
			}
			else {
				// Argsran is true only when Init received an empty array.
				Argsran = true;
			}
		}
	}
}
