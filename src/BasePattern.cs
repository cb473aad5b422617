/*
 * Recognizes one kind of change by feeding it edit scripts one at a time through Match. Match
 * hands the subclass's Pattern, PatternCount and current pattern index to Patternizer.Match. On
 * acceptance, Match records line-division candidates and deleted indexes, then calls the
 * subclass's PatternAction so it can gather removed and added text. It then advances the pattern
 * index and returns Match, Matchable or Nomatch. The subclass's IsCompleted decides the final
 * outcome, and on success the private Match fills MinIndex and MaxIndex from the deleted indexes.
 * Nothing in this class clears the lists or the index, so an instance accumulates state across
 * every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelvoVik {
    /// <summary>
    /// <para>変更差分のパターンクラスの基礎クラスです。</para>
    /// <para>実際の差分パターンは、このパターンのインスタンスを格納します。</para>
    /// </summary>
    public abstract class BasePattern {
        // パターン参照インデックス
        protected int m_nPatternIndex = 0;
        // 編集スクリプトのインデックス
        protected int m_nPosition = 0;
        // 行分割を招く編集行
        protected List<string> m_lstDivision = new List<string>();
        // エラーを招く編集行
        protected List<int> m_lstInvalid = new List<int>();

        /// <summary>
        /// パターンの種別を取得します。
        /// </summary>
        public abstract PatternType Type { get; }

        /// <summary>
        /// <para>差分検出の対象となったテキストから削除されたテキストを取得します。</para>
        /// </summary>
        public abstract string RemoveValue { get; }

        /// <summary>
        /// <para>差分検出の対象となったテキストに追加されたテキストを取得します。</para>
        /// </summary>
        public abstract string AddValue { get; }

        /// <summary>
        /// <para>差分位置を取得します。</para>
        /// <para>パターンの展開後の位置を返します。</para>
        /// </summary>
        public int Position {
            // Subclasses overwrite m_nPosition on each accepted step, so this holds the script
            // index of the most recent one.
            get { return this.m_nPosition; }
        }

        /// <summary>
        /// <para>分割候補が存在するかどうかを取得します。</para>
        /// </summary>
        public bool HasDivision {
            get { return this.m_lstDivision.Count != 0; }
        }

        /// <summary>
        /// <para>分割候補のリストを取得します。</para>
        /// </summary>
        public string[] DivisionList {
            // ToArray returns a separate array, so callers can't change the list. Entries are a
            // letter plus an index, for example "I4" for an insert with ValueIndex 4 or "D9" for a
            // delete with Index 9.
            get { return this.m_lstDivision.ToArray(); }
        }

        /// <summary>
        /// 無効行が存在するかどうかを取得します。
        /// </summary>
        public bool HasInvalid {
            get { return this.m_lstInvalid.Count != 0; }
        }

        /// <summary>
        /// 無効行のリストを取得します。
        /// </summary>
        public int[] InvalidList {
            // Holds the Index of every accepted delete script, in call order. Nothing removes
            // repeated values.
            get { return this.m_lstInvalid.ToArray(); }
        }

        /// <summary>
        /// <para>無効行の最大位置を取得もしくは設定します。</para>
        /// <para>無効行がない場合は-1を返します。</para>
        /// </summary>
        public int MaxIndex { get; internal set; }

        /// <summary>
        /// <para>無効行の最小位置を取得もしくは設定します。</para>
        /// <para>無効行がない場合は-1を返します。</para>
        /// </summary>
        public int MinIndex { get; internal set; }

        /// <summary>
        /// <para>パターンを特定します。</para>
        /// <para>パターン検出するには、<see cref="O:MelvoVik.Difference.Resolve"/>を使用します。</para>
        /// </summary>
        /// <param name="script">編集スクリプト。</param>
        /// <param name="rindex">逆算位置。</param>
        /// <param name="targetText">比較対象テキスト。</param>
        /// <param name="sourceText">参照テキスト。</param>
        public MatchType Match(Difference.EditScript script, int rindex, string targetText, string sourceText) {
            // The initial value only satisfies definite assignment, because Patternizer.Match
            // always writes it through its out parameter.
            var isRelativeEmpty = false;
            // The new pattern index is written straight back into m_nPatternIndex through out.
            // That happens even when the call returns false, since an out argument must be
            // assigned before a normal return.
            if(Patternizer.Match(this.Pattern, this.PatternCount, this.m_nPatternIndex, script.Type, rindex, out this.m_nPatternIndex, out isRelativeEmpty)) {
                switch(script.Type) {
                    // The division entry uses the script's ValueIndex and is added only when
                    // sourceText equals "\r\n" exactly.
                    case Difference.EditScript.ScriptType.Insert:
                        // 挿入されたときに改行が含まれていたら
                        // 行分割候補に含める
                        if(sourceText== "\r\n") this.m_lstDivision.Add("I" + script.ValueIndex.ToString());
                        break;
                    // The division entry uses script.Index instead, and is added only when
                    // targetText equals "\r\n" exactly. Every accepted delete is also added to the
                    // invalid list, whatever its text.
                    case Difference.EditScript.ScriptType.Delete:
                        // 削除されたときに改行が含まれていたら
                        // 行分割候補に含める
                        if(targetText== "\r\n") this.m_lstDivision.Add("D" + script.Index.ToString());
                        // 削除されたらパターン検出失敗の可能性が高いので
                        // 棄却候補に入れておく
                        this.m_lstInvalid.Add(script.Index);
                        break;
                }
                // This runs before the increment below, so the subclass's switch on
                // m_nPatternIndex sees the slot that this script matched. Script types other than
                // Insert and Delete skip the switch but still reach this call.
                this.PatternAction(script.Index, targetText, sourceText);

                // When isRelativeEmpty is set the index stays put. Example with a three-entry
                // pattern: an index of 2 that isn't relative-empty becomes 3, which equals Length,
                // so IsCompleted chooses Match or Nomatch. An index of 2 that is relative-empty
                // stays 2, so the result is Match or Matchable. If the index now points at a last
                // entry starting with "!", IsCompleted chooses Match or Nomatch. Anything else
                // returns Matchable.
                if(!isRelativeEmpty)this.m_nPatternIndex++;

                // インデックスがパターン数と一致したら一致と判定
                if(this.m_nPatternIndex == this.Pattern.Length) return this.IsCompleted() ? this.Match() : MatchType.Nomatch;
                // パターン最後の要素を残して一致したら判定
                else if(isRelativeEmpty && this.m_nPatternIndex+1==this.Pattern.Length) return this.IsCompleted() ? this.Match() : MatchType.Matchable;
                // 今回のパターンインデックスが可変数の場合、
                // 最終までそのインデックスを通ったら一致と判定
                else if(this.Pattern[this.m_nPatternIndex].StartsWith("!") && this.m_nPatternIndex + 1 == this.Pattern.Length) return this.IsCompleted() ? this.Match() : MatchType.Nomatch;
                // 一致する要素がなければ一致できる状態
                else  return MatchType.Matchable;
            }
            // A rejected script leaves the lists and the subclass's text untouched, but
            // m_nPatternIndex already holds whatever Patternizer.Match wrote.
            return MatchType.Nomatch;
        }

        /// <summary>
        /// Called only from the completion branches of the public Match.
        /// </summary>
        private MatchType Match() {
            // With no deletes recorded, both bounds are set to -1.
            if(this.m_lstInvalid.Count == 0) {
                this.MinIndex = -1;
                this.MaxIndex = -1;
            } else {
                // Example: an invalid list of [8, 3, 5] gives MinIndex 3 and MaxIndex 8.
                this.MinIndex = this.m_lstInvalid.Min();
                this.MaxIndex = this.m_lstInvalid.Max();
            }
            return MatchType.Match;
        }

        /// <summary>
        /// <para>パターンのプロパティを定義します。</para>
        /// </summary>
        protected abstract string[] Pattern { get; }
        /// <summary>
        /// <para>パターンにおける各プロパティのポジション数を定義します。</para>
        /// </summary>
        protected abstract int[] PatternCount { get; }

        /// <summary>
        /// <para>パターン参照処理を定義します。</para>
        /// </summary>
        /// <param name="scriptIndex">検出した編集スクリプト。</param>
        /// <param name="targetText">対象テキスト。</param>
        /// <param name="sourceText">参照テキスト。</param>
        protected abstract void PatternAction(int scriptIndex, string targetText, string sourceText);
        /// <summary>
        /// パターンが成立したかどうかを取得します。
        /// </summary>
        /// <returns></returns>
        protected abstract bool IsCompleted();
    }
}
