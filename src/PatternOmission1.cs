/*
 * Recognizes an omission as an insert followed by further inserts, using the entries "I?" and
 * "!I0-". Every accepted step prepends its inserted text into AddValue. RemoveValue is always
 * empty and Type is always Omission. IsCompleted always succeeds, so the base class's index rules
 * alone decide the outcome.
 */
using System;

namespace MelvoVik {
    /// <summary>
    /// <para>脱字パターンのクラスです。</para>
    /// </summary>
    public class PatternOmission1 : BasePattern {
        /// <summary>
        /// <para>脱字検出パターンを示す配列です。</para>
        /// </summary>
        private static string[] PATTERN = new string[] { "I?", "!I0-"};
        /// <summary>
        /// パターンの種別を取得します。
        /// </summary>
        public override PatternType Type {
            get { return PatternType.Omission; }
        }
        /// <summary>
        /// 実際に削除された値。
        /// </summary>
        public override string RemoveValue {
            get { return string.Empty; }
        }
        /// <summary>
        /// 実際に追加された値。
        /// </summary>
        public override string AddValue {
            get { return this.m_szAddText; }
        }
        /// <summary>
        /// パターンのプロパティを表示します。
        /// </summary>
        protected override string[] Pattern {
            get { return PatternOmission1.PATTERN; }
        }
        /// <summary>
        /// <para>パターンにおける各プロパティのポジション数を表示します。</para>
        /// </summary>
        protected override int[] PatternCount {
            // Only read here; the base class gives this same array to Patternizer.Match.
            get { return this.m_nPatternCount; }
        }
        /// <summary>
        /// スクリプトのポジション数
        /// </summary>
        private int[] m_nPatternCount = new int[2];
        /// <summary>
        /// 追加値
        /// </summary>
        private string m_szAddText = string.Empty;

        /// <summary>
        /// パターン参照処理を定義します。
        /// </summary>
        protected override void PatternAction(int scriptIndex, string targetText, string sourceText) {
            // This has no switch on the index, because both pattern entries only insert. Example:
            // sources "c" and then "b" give "bc".
            this.m_szAddText = sourceText + this.m_szAddText;
            // This is overwritten on each call, so Position is the script index of the last
            // accepted step.
            this.m_nPosition = scriptIndex;
        }
        /// <summary>
        /// パターンが成立したかどうかを取得します。
        /// </summary>
        /// <returns></returns>
        protected override bool IsCompleted() {
            // Because this always returns true, the base class returns Match as soon as its index
            // rules reach the end.
            return true;
        }
    }
}
