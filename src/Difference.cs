/*
 * Turns a pair of texts into a list of classified differences. Resolve splits both texts into
 * units and has Compose build a shortest list of deletes and inserts that turns the target units
 * into the source units. It then walks that list from its end: at each step, every factory in
 * PATTERNS gets a fresh pattern that Feed hands scripts in backward order. The longest match wins,
 * and a fresh copy of the winner is fed exactly those scripts. Feed gives each script its rindex,
 * which is the gap between its Place and the next script's Place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MelvoVik {
    /// <summary>
    /// <para>比較対象テキストと参照テキストの差分を検出するクラスです。</para>
    /// </summary>
    public static class Difference {
        /// <summary>
        /// <para>検出に使用するパターンの生成処理一覧です。</para>
        /// </summary>
        private static Func<BasePattern>[] PATTERNS = new Func<BasePattern>[] {
            () => new PatternError1(), () => new PatternError2(), () => new PatternOmission1(), () => new PatternSubscript1(),
            () => new PatternSubscript2(), () => new PatternIntervalOmission(), () => new PatternIntervalSubscript()
        };

        /// <summary>
        /// <para>比較対象テキストを参照テキストに変換する編集スクリプトのクラスです。</para>
        /// </summary>
        public class EditScript {
            /// <summary>
            /// <para>編集スクリプトの種別をあらわす列挙子です。</para>
            /// </summary>
            public enum ScriptType {
                /// <summary>
                /// 参照テキストの単位を挿入します。
                /// </summary>
                Insert,
                /// <summary>
                /// 比較対象テキストの単位を削除します。
                /// </summary>
                Delete,
            }
            // スクリプト種別
            private ScriptType m_eType;
            // 比較対象テキストの位置
            private int m_nIndex;
            // 参照テキストの位置
            private int m_nValueIndex;

            /// <summary>
            /// Compose passes its two cursors as they stand at this step, and only the cursor for
            /// the text being consumed moves on afterwards.
            /// </summary>
            internal EditScript(ScriptType type, int index, int valueIndex) {
                this.m_eType = type;
                this.m_nIndex = index;
                this.m_nValueIndex = valueIndex;
            }

            /// <summary>
            /// <para>スクリプトの種別を取得します。</para>
            /// </summary>
            public ScriptType Type {
                get { return this.m_eType; }
            }

            /// <summary>
            /// <para>比較対象テキストの単位位置を取得します。</para>
            /// <para>挿入の場合は挿入先の位置を返します。</para>
            /// </summary>
            public int Index {
                get { return this.m_nIndex; }
            }

            /// <summary>
            /// <para>参照テキストの単位位置を取得します。</para>
            /// <para>削除の場合はその時点の参照テキストの位置を返します。</para>
            /// </summary>
            public int ValueIndex {
                get { return this.m_nValueIndex; }
            }
        }

        /// <summary>
        /// <para>差分を検出し、パターンに分類します。</para>
        /// </summary>
        /// <param name="targetText">比較対象テキスト。</param>
        /// <param name="sourceText">参照テキスト。</param>
        /// <returns>テキスト順に並べた差分パターン。差分がない場合は空の配列。</returns>
        public static BasePattern[] Resolve(string targetText, string sourceText) {
            // Whitespace units stand alone, so a changed space or tab becomes its own delete or
            // insert; "foo bar" splits into "foo", " ", "bar".
            var targetWords = Difference.Split(targetText);
            var sourceWords = Difference.Split(sourceText);
            var scripts = Difference.Compose(targetWords, sourceWords);
            var patterns = new List<BasePattern>();
            // 長い候補を優先し、同じ長さなら種別値の大きい候補を優先する
            var queue = new PriorityQueue<Tuple<int, PatternType, int>>(Comparer<Tuple<int, PatternType, int>>.Create(
                (lhs, rhs) => lhs.Item1 != rhs.Item1 ? rhs.Item1 - lhs.Item1 : rhs.Item2 - lhs.Item2));
            // 末尾のスクリプトから前方へパターンを特定する
            for(var end = scripts.Length; end > 0; ) {
                queue.Clear();
                for(var n = 0; n < Difference.PATTERNS.Length; n++) {
                    var pattern = Difference.PATTERNS[n]();
                    var length = 0;
                    var type = pattern.Type;
                    // Scripts are fed backwards, with count 1 being scripts[end - 1], and feeding
                    // continues past a Match while results are Matchable. Length therefore ends at
                    // the last Match before Nomatch or the first script: the tests'
                    // PatternSubscript2 run yields Match on feeds 4 and 5 and Matchable on feed 6,
                    // which gives length 5.
                    for(var count = 1; count <= end; count++) {
                        var result = Difference.Feed(pattern, scripts, end - count, targetWords, sourceWords);
                        if(result == MatchType.Nomatch) break;
                        if(result == MatchType.Match) {
                            length = count;
                            type = pattern.Type;
                        }
                    }
                    // Item3 keeps the factory index so the winner can be rebuilt. The queue pops
                    // what its comparer ranks first, so Pop yields the longest length and, at
                    // equal length, the larger PatternType value.
                    queue.Push(Tuple.Create(length, type, n));
                }
                // 一致後に進んだ状態を持たないよう、採用パターンは作り直す
                var best = queue.Pop();
                var winner = Difference.PATTERNS[best.Item3]();
                for(var count = 1; count <= best.Item1; count++) Difference.Feed(winner, scripts, end - count, targetWords, sourceWords);
                // Prepending while walking backwards leaves the results in text order.
                patterns.Insert(0, winner);
                end -= best.Item1;
            }
            return patterns.ToArray();
        }

        /// <summary>
        /// <para>編集スクリプトをパターンに渡します。</para>
        /// </summary>
        private static MatchType Feed(BasePattern pattern, EditScript[] scripts, int index, string[] targetWords, string[] sourceWords) {
            var script = scripts[index];
            // For "a b" -> "c", the scripts D0, D1, D2, I3 have places 1, 2, 3 and 3, which gives
            // rindex 1, 1, 0 and 0, since the last script always gets 0.
            var rindex = index + 1 < scripts.Length ? Difference.Place(scripts[index + 1]) - Difference.Place(script) : 0;
            if(script.Type == EditScript.ScriptType.Delete) return pattern.Match(script, rindex, targetWords[script.Index], string.Empty);
            else return pattern.Match(script, rindex, string.Empty, sourceWords[script.ValueIndex]);
        }

        /// <summary>
        /// <para>比較対象テキスト上の逆算位置を取得します（削除は単位の直後、挿入は挿入先）。</para>
        /// </summary>
        private static int Place(EditScript script) {
            // Counting a delete one past its unit gives consecutive deletes a gap of 1, and a
            // delete followed by an insert at the next slot a gap of 0.
            return script.Type == EditScript.ScriptType.Delete ? script.Index + 1 : script.Index;
        }

        /// <summary>
        /// <para>テキストを単位に分割します。</para>
        /// <para>空白文字は1文字ずつ（改行"\r\n"はまとめて）、それ以外は連続した文字を1単位とします。</para>
        /// </summary>
        private static string[] Split(string text) {
            // "\r\n" is tried first, so it forms one unit rather than two; empty text yields no
            // units, and "fo o\r\n" gives "fo", " ", "o", "\r\n".
            return Regex.Matches(text, @"\r\n|\s|\S+").Select(m => m.Value).ToArray();
        }

        /// <summary>
        /// <para>比較対象の単位を参照の単位に変換する最短の編集スクリプトを作成します。</para>
        /// <para>同じ長さの場合は削除を挿入より先にします。</para>
        /// </summary>
        private static EditScript[] Compose(string[] targetWords, string[] sourceWords) {
            // 各位置以降の最長共通部分列の長さ
            var table = new int[targetWords.Length + 1, sourceWords.Length + 1];
            // table[t, s] is the longest common subsequence of the target from t and the source
            // from s; filling from the ends makes both neighbours ready, and the extra row and
            // column stay 0.
            for(var t = targetWords.Length - 1; t >= 0; t--) {
                for(var s = sourceWords.Length - 1; s >= 0; s--) {
                    if(targetWords[t] == sourceWords[s]) table[t, s] = table[t + 1, s + 1] + 1;
                    else table[t, s] = Math.Max(table[t + 1, s], table[t, s + 1]);
                }
            }
            var scripts = new List<EditScript>();
            for(int t = 0, s = 0; t < targetWords.Length || s < sourceWords.Length; ) {
                if(t < targetWords.Length && s < sourceWords.Length && targetWords[t] == sourceWords[s]) {
                    t++;
                    s++;
                } else if(s == sourceWords.Length || (t < targetWords.Length && table[t + 1, s] >= table[t, s + 1])) {
                    // A delete is chosen when the source is used up, or when skipping the target
                    // unit keeps a common subsequence at least as long as skipping the source
                    // unit; the >= puts deletes before inserts on ties. For "a b" -> "c" all cells
                    // are 0, so three deletes come before "c" is inserted at 3.
                    scripts.Add(new EditScript(EditScript.ScriptType.Delete, t++, s));
                } else {
                    scripts.Add(new EditScript(EditScript.ScriptType.Insert, t, s++));
                }
            }
            return scripts.ToArray();
        }
    }
}
