/*
 * Recognizes a typo, meaning an insert followed by deletes, using the entries "I?", "D0" and
 * "!D1-". The text accepted at pattern index 0 becomes AddValue. The text at indexes 1 and 2 is
 * prepended into RemoveValue. IsCompleted always succeeds, so only the base class's index rules
 * decide the result, and Type is always Error.
 */
using System;

namespace MelvoVik {
    /// <summary>
    /// <para>誤字パターンのクラスです。</para>
    /// </summary>
    public class PatternError1 : BasePattern {
        /// <summary>
        /// <para>誤字パターンを示す配列です。</para>
        /// </summary>
        private static string[] PATTERN = new string[] { "I?", "D0", "!D1-"};
        /// <summary>
        /// パターンの種別を取得します。
        /// </summary>
        public override PatternType Type {
            get { return PatternType.Error; }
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
            get { return this.m_szAddText; }
        }
        /// <summary>
        /// パターンのプロパティを表示します。
        /// </summary>
        protected override string[] Pattern {
            get { return PatternError1.PATTERN; }
        }
        /// <summary>
        /// <para>パターンにおける各プロパティのポジション数を表示します。</para>
        /// </summary>
        protected override int[] PatternCount {
            // This class only reads the array; the base class passes the same array to
            // Patternizer.Match.
            get { return this.m_nPatternCount; }
        }
        /// <summary>
        /// スクリプトのポジション数
        /// </summary>
        private int[] m_nPatternCount = new int[3];
        /// <summary>
        /// 削除値
        /// </summary>
        private string m_szRemoveText = string.Empty;
        /// <summary>
        /// 追加値
        /// </summary>
        private string m_szAddText = string.Empty;

        /// <summary>
        /// パターン参照処理を定義します。
        /// </summary>
        protected override void PatternAction(int scriptIndex, string targetText, string sourceText) {
            // m_nPatternIndex is the slot this script matched, set by Patternizer.Match before the
            // base class increments it.
            switch(this.m_nPatternIndex) {
                case 0:
                    // This assignment overwrites, so a later step at index 0 would replace the
                    // earlier text.
                    this.m_szAddText = sourceText;
                    break;
                case 1:
                case 2:
                    // Prepending puts the text from later calls in front. Example: targets "c" and
                    // then "b" give "bc".
                    this.m_szRemoveText = targetText + this.m_szRemoveText;
                    break;
            }
            // This is overwritten on every call, so Position ends as the script index of the last
            // accepted step.
            this.m_nPosition = scriptIndex;
        }
        /// <summary>
        /// パターンが成立したかどうかを取得します。
        /// </summary>
        /// <returns></returns>
        protected override bool IsCompleted() {
            return true;
        }
    }
}
