/*
 * Recognizes left-bottom marks spread over an interval, using the entries "D?", "D1-", "I2" and
 * "D0". PatternAction splits the deleted text. Every second step at index 1, chosen by the parity
 * of m_nPatternCount, goes to a word list; the other steps build m_szAddedText, while RemoveValue
 * is built from all deletes plus the first word. IsCompleted requires m_szAddedText to equal the
 * single inserted text at index 2. It then sets Type to SpaceSubscript when every word is a space,
 * and to IntervalSubscript otherwise.
 */
using System;
using System.Collections.Generic;

namespace MelvoVik {
    /// <summary>
    /// <para>正誤区間付き左下付きパターンのクラスです。</para>
    /// </summary>
    public class PatternIntervalSubscript : BasePattern {
        /// <summary>
        /// <para>正誤区間付き左下付き検出パターンを示す配列です。</para>
        /// </summary>
        private static string[] PATTERN = new string[] { "D?", "D1-", "I2", "D0" };
        /// <summary>
        /// パターンの種別を取得します。
        /// </summary>
        public override PatternType Type {
            // This starts as IntervalSubscript and changes only inside IsCompleted.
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
            get { return PatternIntervalSubscript.PATTERN; }
        }
        /// <summary>
        /// <para>パターンにおける各プロパティのポジション数を表示します。</para>
        /// </summary>
        protected override int[] PatternCount {
            // Only read here; the base class passes this same array to Patternizer.Match, which
            // determines the parity used below.
            get { return this.m_nPatternCount; }
        }
        /// <summary>
        /// パターン種別
        /// </summary>
        private PatternType m_eType = PatternType.IntervalSubscript;
        /// <summary>
        /// スクリプトのポジション数
        /// </summary>
        private int[] m_nPatternCount = new int[4];
        /// <summary>
        /// 削除値
        /// </summary>
        private string m_szRemoveText = string.Empty;
        /// <summary>
        /// 先頭に追加された値
        /// </summary>
        private string m_szFirstText = string.Empty;
        /// <summary>
        /// 追加値の合計
        /// </summary>
        private string m_szAddedText = string.Empty;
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
                    // m_szFirstText is kept apart because index 3 inserts it between its own text
                    // and the removed text already collected.
                    this.m_szFirstText = targetText;
                    this.m_lstRemoveWords.Add(targetText);
                    break;
                case 1:
                    // Even count: the text goes to the word list. Odd count: the text is prepended
                    // to m_szAddedText. Either way, the line after this prepends it to
                    // RemoveValue.
                    if(this.m_nPatternCount[this.m_nPatternIndex]%2==0) this.m_lstRemoveWords.Add(targetText);
                    else this.m_szAddedText = targetText + this.m_szAddedText;
                    this.m_szRemoveText = targetText + this.m_szRemoveText;
                    break;
                case 2:
                    // This assignment overwrites, so the last insert at index 2 is what
                    // IsCompleted compares against.
                    this.m_szAddText = sourceText;
                    break;
                case 3:
                    // Example: with first text "X", collected removed text "yz" and target "w",
                    // RemoveValue becomes "wXyz".
                    this.m_szRemoveText = targetText + this.m_szFirstText + this.m_szRemoveText;
                    this.m_szAddedText = targetText + this.m_szAddedText;
                    break;
            }
            this.m_nPosition = scriptIndex;
        }
        /// <summary>
        /// パターンが成立したかどうかを取得します。
        /// </summary>
        /// <returns></returns>
        protected override bool IsCompleted() {
            // Example: m_szAddedText "ab" against AddValue "ab" passes, while "ab" against "a"
            // returns false.
            if(this.m_szAddedText != this.m_szAddText) return false;
            else {
                // The first word that isn't exactly " " makes this IntervalSubscript. If the list
                // is empty or holds only spaces, the result is SpaceSubscript.
                foreach(string w in this.m_lstRemoveWords) if(w != " ") {
                    this.m_eType = PatternType.IntervalSubscript;
                    return true;
                }
                this.m_eType = PatternType.SpaceSubscript;
                return true;
            }
        }
    }
}
