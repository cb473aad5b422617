/*
 * Recognizes a left-bottom mark as a run of deletes, using the entries "D?" and "!D1-". Every
 * accepted step prepends its deleted text into RemoveValue. AddValue is always empty and Type is
 * always Subscript. IsCompleted always succeeds, so the base class's index rules alone decide the
 * outcome.
 */
using System;

namespace MelvoVik {
    /// <summary>
    /// <para>左下付きパターンのクラスです。</para>
    /// </summary>
    public class PatternSubscript1 : BasePattern {
        /// <summary>
        /// <para>左下付き検出パターンを示す配列です。</para>
        /// </summary>
        private static string[] PATTERN = new string[] { "D?", "!D1-"};
        /// <summary>
        /// パターンの種別を取得します。
        /// </summary>
        public override PatternType Type {
            get { return PatternType.Subscript; }
        }
        /// <summary>
        /// 実際に削除された値。
        /// </summary>
        public override string RemoveValue {
            get { return this.m_szRemoveText; }
        }
        /// <summary>
        /// 実際に追加された値。
        /// </summary>
        public override string AddValue {
            get { return string.Empty; }
        }
        /// <summary>
        /// パターンのプロパティを表示します。
        /// </summary>
        protected override string[] Pattern {
            get { return PatternSubscript1.PATTERN; }
        }
        /// <summary>
        /// <para>パターンにおける各プロパティのポジション数を表示します。</para>
        /// </summary>
        protected override int[] PatternCount {
            // Only read here; this same array is passed to Patternizer.Match by the base class.
            get { return this.m_nPatternCount; }
        }

        /// <summary>
        /// スクリプトのポジション数
        /// </summary>
        private int[] m_nPatternCount = new int[2];
        /// <summary>
        /// 削除値
        /// </summary>
        private string m_szRemoveText = string.Empty;

        /// <summary>
        /// パターン参照処理を定義します。
        /// </summary>
        protected override void PatternAction(int scriptIndex, string targetText, string sourceText) {
            // This doesn't depend on the pattern index, because both entries are deletes. Example:
            // targets "y" and then "x" give "xy".
            this.m_szRemoveText = targetText + this.m_szRemoveText;
            // Position ends as the script index of the last accepted step, since each call
            // overwrites it.
            this.m_nPosition = scriptIndex;
        }
        /// <summary>
        /// パターンが成立したかどうかを取得します。
        /// </summary>
        /// <returns></returns>
        protected override bool IsCompleted() {
            // The base class returns Match as soon as its index rules reach the end, because this
            // never fails.
            return true;
        }
    }
}
