/*
 * Recognizes a left-bottom mark that follows an insert, using the entries "I?", "D0" and "D1-".
 * The inserted text becomes AddValue. All deleted text is prepended into RemoveValue. At index 2
 * the parity of m_nPatternCount splits deletes between m_szRemovedText and a word list.
 * IsCompleted requires AddValue to equal m_szRemovedText, then chooses Subscript, or
 * SpaceSubscript when the words are only spaces.
 */
using System;
using System.Collections.Generic;

namespace MelvoVik {
    /// <summary>
    /// <para>左下付きパターンのクラスです。</para>
    /// </summary>
    public class PatternSubscript2 : BasePattern {
        /// <summary>
        /// <para>左下付き検出パターンを示す配列です。</para>
        /// </summary>
        private static string[] PATTERN = new string[] { "I?", "D0", "D1-" };
        /// <summary>
        /// パターンの種別を取得します。
        /// </summary>
        public override PatternType Type {
            // This starts as Subscript and changes only inside IsCompleted.
            get { return this.m_eType; }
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
            get { return PatternSubscript2.PATTERN; }
        }
        /// <summary>
        /// <para>パターンにおける各プロパティのポジション数を表示します。</para>
        /// </summary>
        protected override int[] PatternCount {
            // Only read here; the base class passes this same array to Patternizer.Match, which
            // the parity check below relies on.
            get { return this.m_nPatternCount; }
        }
        /// <summary>
        /// パターン種別
        /// </summary>
        private PatternType m_eType = PatternType.Subscript;
        /// <summary>
        /// スクリプトのポジション数
        /// </summary>
        private int[] m_nPatternCount = new int[3];
        /// <summary>
        /// 削除値
        /// </summary>
        private string m_szRemoveText = string.Empty;
        /// <summary>
        /// 削除値の合計
        /// </summary>
        private string m_szRemovedText = string.Empty;
        /// <summary>
        /// 追加値
        /// </summary>
        private string m_szAddText = string.Empty;
        /// <summary>
        /// 削除値一覧
        /// </summary>
        private List<string> m_lstRemoveWords = new List<string>();

        /// <summary>
        /// パターン参照処理を定義します。
        /// </summary>
        protected override void PatternAction(int scriptIndex, string targetText, string sourceText) {
            switch(this.m_nPatternIndex) {
                case 0:
                    // This assignment overwrites, so the last insert at index 0 is the value
                    // compared in IsCompleted.
                    this.m_szAddText = sourceText;
                    break;
                case 1:
                    this.m_szRemoveText = targetText + this.m_szRemoveText;
                    // This assignment resets m_szRemovedText to this delete alone rather than
                    // prepending to it.
                    this.m_szRemovedText = targetText;
                    break;
                case 2:
                    // Even count: the text is prepended to m_szRemovedText. Odd count: it goes to
                    // the word list. Either way, the line after this prepends it to RemoveValue.
                    if(this.m_nPatternCount[this.m_nPatternIndex] % 2 == 0) this.m_szRemovedText = targetText + this.m_szRemovedText;
                    else this.m_lstRemoveWords.Add(targetText);
                    this.m_szRemoveText = targetText + this.m_szRemoveText;
                    break;
            }
            // This is overwritten on each call, so Position is the script index of the last
            // accepted step.
            this.m_nPosition = scriptIndex;
        }
        /// <summary>
        /// パターンが成立したかどうかを取得します。
        /// </summary>
        /// <returns></returns>
        protected override bool IsCompleted() {
            // Example: AddValue "ab", a delete "b" at index 1, then an even-count delete "a" at
            // index 2 give m_szRemovedText "ab", which passes.
            if(this.m_szAddText != this.m_szRemovedText) return false;
            else {
                // The first word that isn't exactly " " keeps Subscript. If the list is empty or
                // holds only spaces, the result is SpaceSubscript.
                foreach(string w in this.m_lstRemoveWords) if(w != " ") {
                    this.m_eType = PatternType.Subscript;
                    return true;
                }
                this.m_eType = PatternType.SpaceSubscript;
                return true;
            }
        }
    }
}
