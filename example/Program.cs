/*
 * Command-line example that takes the target text and the source text as its first two arguments
 * and prints one line for each pattern Difference.Resolve returns, adding the division and invalid
 * lists when they exist, or returns 1 with a usage message when fewer than two arguments are
 * given.
 */
using System;

namespace MelvoVik.Example {
    /// <summary>
    /// <para>2つのテキストを比較し、検出したパターンを1行ずつ表示する例です。</para>
    /// </summary>
    public static class Program {
        public static int Main(string[] args) {
            if(args.Length < 2) {
                Console.Error.WriteLine("usage: MelvoVik.Example <target text> <source text>");
                return 1;
            }
            var patterns = Difference.Resolve(args[0], args[1]);
            if(patterns.Length == 0) Console.WriteLine("no difference");
            foreach(var pattern in patterns) {
                var line = string.Format("{0} at {1}: \"{2}\" -> \"{3}\"", pattern.Type, pattern.Position, Program.Visible(pattern.RemoveValue), Program.Visible(pattern.AddValue));
                if(pattern.HasDivision) line += " division [" + string.Join(",", pattern.DivisionList) + "]";
                if(pattern.HasInvalid) line += " invalid [" + string.Join(",", pattern.InvalidList) + "]";
                Console.WriteLine(line);
            }
            return 0;
        }

        // 改行とタブを見える形にします。
        private static string Visible(string text) {
            // Carriage returns, newlines and tabs are shown as backslash escapes, so each pattern
            // stays on one printed line.
            return text.Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
        }
    }
}
