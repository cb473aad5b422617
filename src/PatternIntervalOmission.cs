/*
 * Recognizes an omission spread over an interval, using the entries "I?", "I0-", "I1" and "D0".
 * PatternAction splits the inserted text as it arrives. Every second step at index 1, chosen by
 * the parity of m_nPatternCount, goes to a word list; the other steps build m_szRemovedText.
 * Meanwhile AddValue is built from all inserted text plus the first word. IsCompleted requires the
 * collected text to equal the single deleted text at index 3. It then sets Type to SpaceOmission
 * when every word is a space, and to IntervalOmission otherwise.
 */
using System;
using System.Collections.Generic;

namespace MelvoVik {
    /// <summary>
    /// <para>正誤区間付き脱字パターンのクラスです。</para>
    /// </summary>
    public class PatternIntervalOmission : BasePattern {

        /// <summary>
        /// <para>正誤区間付き脱字検出パターンを示す配列です。</para>
        /// </summary>
        private static string[] PATTERN = new string[] { "I?", "I0-", "I1", "D0" };
        /// <summary>
        /// パターンの種別を取得します。
        /// </summary>
        public override PatternType Type {
            // This starts as IntervalOmission and changes only inside IsCompleted.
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
            get { return PatternIntervalOmission.PATTERN; }
        }
        /// <summary>
        /// <para>パターンにおける各プロパティのポジション数を表示します。</para>
        /// </summary>
        protected override int[] PatternCount {
            // Only read here; Patternizer.Match receives this same array from the base class, so
            // the parity checked below depends on that call.
            get { return this.m_nPatternCount; }
        }
        /// <summary>
        /// パターン種別
        /// </summary>
        private PatternType m_eType = PatternType.IntervalOmission;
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
        /// 削除値の合計
        /// </summary>
        private string m_szRemovedText = string.Empty;
        /// <summary>
        /// 追加値
        /// </summary>
        private string m_szAddText = string.Empty;
        /// <summary>
        /// 追加値一覧
        /// </summary>
        private List<string> m_lstAddWords = new List<string>();

        /// <summary>
        /// パターン参照処理を定義します。
        /// </summary>
        protected override void PatternAction(int scriptIndex, string targetText, string sourceText) {
            switch(this.m_nPatternIndex) {
                case 0:
                    // m_szFirstText is kept apart because index 2 inserts it between its own text
                    // and what index 1 collected.
                    this.m_szFirstText = sourceText;
                    this.m_lstAddWords.Add(sourceText);
                    break;
                case 1:
                    // Even count: the text goes to the word list. Odd count: the text is prepended
                    // to m_szRemovedText. Either way, the line after this prepends it to the add
                    // text.
                    if(this.m_nPatternCount[this.m_nPatternIndex] % 2 == 0) this.m_lstAddWords.Add(sourceText);
                    else this.m_szRemovedText = sourceText + this.m_szRemovedText;
                    this.m_szAddText = sourceText + this.m_szAddText;
                    break;
                case 2:
                    // Example: with first text "X", collected add text "yz" and source "w", the
                    // add text becomes "wXyz".
                    this.m_szAddText = sourceText + this.m_szFirstText + this.m_szAddText;
                    // The first text isn't included here, so m_szRemovedText holds only the
                    // odd-count pieces from index 1 and this piece.
                    this.m_szRemovedText = sourceText + this.m_szRemovedText;
                    break;
                case 3:
                    // This assignment overwrites, so only the last delete at index 3 is compared
                    // in IsCompleted.
                    this.m_szRemoveText = targetText;
                    break;
            }
            this.m_nPosition = scriptIndex;
        }

        /// <summary>
        /// パターンが成立したかどうかを取得します。
        /// </summary>
        /// <returns></returns>
        protected override bool IsCompleted() {
            // Example: collected "ab" against deleted "ab" passes this check, while "ab" against
            // "ba" returns false.
            if(this.m_szRemovedText != this.m_szRemoveText) return false;
            else {
                // The first word that isn't a single space makes this IntervalOmission. If the
                // list is empty or holds only spaces, the result is SpaceOmission.
                foreach(string w in this.m_lstAddWords) if(w != " ") {
                    this.m_eType = PatternType.IntervalOmission;
                    return true;
                }
                this.m_eType = PatternType.SpaceOmission;
                return true;
            }
        }
    }
}
