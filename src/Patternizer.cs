/*
 * Checks one edit script against a pattern written as an element array, starting at a given
 * element. The scan moves forward and stops at the first element whose letter fits the script type
 * and whose digit equals rindex or is '?'. Only elements that are optional, or repeats already
 * matched once, may be passed over. The matching element's count is raised in the caller's array,
 * and that count is what later lets a repeat be passed.
 */
using System;

namespace MelvoVik {
    /// <summary>
    /// <para>パターン記法と編集スクリプトを照合するクラスです。</para>
    /// <para>要素は [!] + I|D + ?|数字 + [-] で表します。</para>
    /// <para>I/D は挿入/削除、? は任意の逆算位置、数字はその逆算位置、- は繰り返し、! は省略可能をあらわします。</para>
    /// </summary>
    internal static class Patternizer {
        /// <summary>
        /// <para>指定位置以降のパターン要素と編集スクリプトを照合します。</para>
        /// </summary>
        /// <param name="pattern">パターン記法の配列。</param>
        /// <param name="patternCount">各要素の一致数。一致した要素の数を1増やします。</param>
        /// <param name="patternIndex">照合を始める要素の位置。</param>
        /// <param name="type">編集スクリプトの種別。</param>
        /// <param name="rindex">逆算位置。</param>
        /// <param name="nextIndex">一致した要素の位置。一致しない場合は<paramref name="patternIndex"/>。</param>
        /// <param name="isRelativeEmpty">一致した要素が繰り返し要素かどうか。</param>
        /// <returns>一致した場合は true。それ以外の場合は false。</returns>
        internal static bool Match(string[] pattern, int[] patternCount, int patternIndex, Difference.EditScript.ScriptType type, int rindex, out int nextIndex, out bool isRelativeEmpty) {
            nextIndex = patternIndex;
            isRelativeEmpty = false;
            var letter = type == Difference.EditScript.ScriptType.Insert ? 'I' : 'D';
            for(var n = patternIndex; n < pattern.Length; n++) {
                var element = pattern[n].TrimStart('!');
                var isRepeat = element.EndsWith("-");
                // Only the one character after the letter is read, so a numbered element can equal
                // an rindex from 0 to 9 only.
                if(element[0] == letter && (element[1] == '?' || element[1] - '0' == rindex)) {
                    patternCount[n]++;
                    nextIndex = n;
                    isRelativeEmpty = isRepeat;
                    return true;
                }
                // 省略可能な要素か、一致済みの繰り返し要素なら次の要素を試す
                if(!pattern[n].StartsWith("!") && !(isRepeat && patternCount[n] > 0)) break;
            }
            // nextIndex keeps patternIndex on failure, even when patternIndex is already past the
            // last element.
            return false;
        }
    }
}
