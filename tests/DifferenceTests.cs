/*
 * xUnit tests that run Difference.Resolve end to end and call Patternizer.Match and
 * PatternSubscript2 directly. The Resolve cases check that one change gives one pattern with its
 * type, unit position and removed and added text. They also check that several changes come back
 * in text order and that the division and invalid lists are filled in. The last test feeds edit
 * scripts by hand in the backward order Resolve uses.
 */
using System;
using Xunit;

namespace MelvoVik.Tests {
    public class DifferenceTests {
        // 各パターン種別を生成するクラスごとに1行
        [Theory]
        [InlineData("a b", "c", PatternType.Error, 0, "a b", "c")]
        [InlineData("foobar", "foo bar", PatternType.Error, 0, "foobar", "foo bar")]
        [InlineData("foo baz", "foo bar baz", PatternType.Omission, 2, "", "bar ")]
        [InlineData("x y z", "x z", PatternType.Subscript, 2, "y ", "")]
        // 同じ長さの誤字より、種別値の大きい左下付きが優先される
        [InlineData("foo bar", "foobar", PatternType.SpaceSubscript, 0, "foo bar", "foobar")]
        [InlineData("foo\tbar", "foobar", PatternType.Subscript, 0, "foo\tbar", "foobar")]
        [InlineData("foobar baz", "foo bar baz", PatternType.SpaceOmission, 0, "foobar", "foo bar")]
        [InlineData("foobar ", "foo bar\t", PatternType.IntervalOmission, 0, "foobar", "foo\tbar")]
        [InlineData("fo o\r\n", "foo ", PatternType.IntervalSubscript, 0, "fo\r\no", "foo")]
        [InlineData("", "abc", PatternType.Omission, 0, "", "abc")]
        public void ResolveSortsOneChangeIntoItsPattern(string target, string source, PatternType type, int position, string remove, string add) {
            // Assert.Single requires each change to come back as one pattern; the space and tab
            // rows differ only in the whitespace unit, and that alone turns SpaceSubscript into
            // Subscript.
            var pattern = Assert.Single(Difference.Resolve(target, source));
            Assert.Equal(type, pattern.Type);
            // Position counts Split units, not characters: in "x y z" the unit "y" is index 2.
            Assert.Equal(position, pattern.Position);
            Assert.Equal(remove, pattern.RemoveValue);
            Assert.Equal(add, pattern.AddValue);
        }

        [Fact]
        public void ResolveReturnsSeveralChangesInTextOrder() {
            // The units of "fob x y z zap" are fob, space, x, space, y, space, z, space, zap, so
            // the changes sit at units 0, 4 and 8.
            var patterns = Difference.Resolve("fob x y z zap", "foo x z zip");
            Assert.Equal(new[] { PatternType.Error, PatternType.Subscript, PatternType.Error }, Array.ConvertAll(patterns, p => p.Type));
            Assert.Equal(new[] { 0, 4, 8 }, Array.ConvertAll(patterns, p => p.Position));
            Assert.Equal("zap", patterns[2].RemoveValue);
            Assert.Equal("zip", patterns[2].AddValue);
            // Identical texts give no edit scripts and therefore an empty array.
            Assert.Empty(Difference.Resolve("same text", "same text"));
        }

        [Fact]
        public void ResolveListsDivisionCandidatesAndInvalidLines() {
            // "fo o\r\n" -> "foo " composes to D0, I1, D2, D3, because the shared space is kept as
            // a match.
            var subscript = Difference.Resolve("fo o\r\n", "foo ")[0];
            Assert.Equal(new[] { "D3" }, subscript.DivisionList);
            Assert.Equal(new[] { 3, 2, 0 }, subscript.InvalidList);
            Assert.Equal(0, subscript.MinIndex);
            Assert.Equal(3, subscript.MaxIndex);
            // The target "ab" is one unit and the source is three, so the scripts are D0 followed
            // by three inserts at slot 1, all with rindex 0.
            var error = Difference.Resolve("ab", "a\r\nb")[0];
            Assert.Equal(new[] { "I1" }, error.DivisionList);
            Assert.Equal(new[] { 0 }, error.InvalidList);
            var omission = Difference.Resolve("foo baz", "foo bar baz")[0];
            Assert.False(omission.HasDivision);
            Assert.False(omission.HasInvalid);
            // In this case no division or invalid entry exists, and MinIndex is -1.
            Assert.Equal(-1, omission.MinIndex);
        }

        [Fact]
        public void PatternizerSkipsOnlyOptionalOrAlreadyRepeatedElements() {
            var insert = Difference.EditScript.ScriptType.Insert;
            var delete = Difference.EditScript.ScriptType.Delete;
            int next;
            bool isRelativeEmpty;
            // 省略可能な要素を飛ばして次の要素に一致する
            var count = new int[3];
            // A delete with rindex 0 starting at element 1 meets "I0-", which has the wrong letter
            // but is optional, so the scan reaches "D0" and only that count rises.
            Assert.True(Patternizer.Match(new[] { "I?", "!I0-", "D0" }, count, 1, delete, 0, out next, out isRelativeEmpty));
            Assert.Equal(2, next);
            Assert.False(isRelativeEmpty);
            Assert.Equal(new[] { 0, 0, 1 }, count);
            // 繰り返し要素は一度一致するまで飛ばせない
            var interval = new[] { "I?", "I0-", "I1", "D0" };
            // "I0-" fails on rindex 1 and, while not yet matched, blocks the scan so next stays 1;
            // with its count at 1 the same call passes over it to "I1".
            Assert.False(Patternizer.Match(interval, new int[4], 1, insert, 1, out next, out isRelativeEmpty));
            Assert.Equal(1, next);
            Assert.True(Patternizer.Match(interval, new[] { 1, 1, 0, 0 }, 1, insert, 1, out next, out isRelativeEmpty));
            Assert.Equal(2, next);
            // 繰り返し要素への一致は位置を残す
            Assert.True(Patternizer.Match(interval, new[] { 1, 0, 0, 0 }, 1, insert, 0, out next, out isRelativeEmpty));
            Assert.Equal(1, next);
            Assert.True(isRelativeEmpty);
            // 逆算位置や種別が違う場合、末尾を越えた場合は一致しない
            Assert.False(Patternizer.Match(interval, new int[4], 3, delete, 1, out next, out isRelativeEmpty));
            Assert.False(Patternizer.Match(interval, new int[4], 3, insert, 0, out next, out isRelativeEmpty));
            Assert.False(Patternizer.Match(interval, new int[4], 4, delete, 0, out next, out isRelativeEmpty));
            Assert.Equal(4, next);
        }

        [Fact]
        public void CompletedPatternBecomesMatchableWhenItGoesOn() {
            var insert = Difference.EditScript.ScriptType.Insert;
            var delete = Difference.EditScript.ScriptType.Delete;
            // "x foo bar" -> "foobar" の編集スクリプトを末尾から渡す
            var pattern = new PatternSubscript2();
            Assert.Equal(MatchType.Matchable, pattern.Match(new Difference.EditScript(insert, 5, 0), 0, string.Empty, "foobar"));
            Assert.Equal(MatchType.Matchable, pattern.Match(new Difference.EditScript(delete, 4, 0), 0, "bar", string.Empty));
            Assert.Equal(MatchType.Matchable, pattern.Match(new Difference.EditScript(delete, 3, 0), 1, " ", string.Empty));
            // The fourth script completes a match, the fifth still matches and the sixth is
            // Matchable, so Resolve's scan would record length 5.
            Assert.Equal(MatchType.Match, pattern.Match(new Difference.EditScript(delete, 2, 0), 1, "foo", string.Empty));
            Assert.Equal(PatternType.SpaceSubscript, pattern.Type);
            Assert.Equal(MatchType.Match, pattern.Match(new Difference.EditScript(delete, 1, 0), 1, " ", string.Empty));
            Assert.Equal(MatchType.Matchable, pattern.Match(new Difference.EditScript(delete, 0, 0), 1, "x", string.Empty));
            // An insert with rindex 0 ends this candidate, and Resolve's scan stops at Nomatch.
            Assert.Equal(MatchType.Nomatch, pattern.Match(new Difference.EditScript(insert, 0, 0), 0, string.Empty, "y"));
        }
    }
}
