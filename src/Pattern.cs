namespace MelvoVik {
    /// <summary>
    /// <para>パターンの検出結果をあらわす列挙子です。</para>
    /// </summary>
    public enum MatchType {
        /// <summary>
        /// 対象パターンでないと判定されました。
        /// </summary>
        Nomatch = 0x00,
        /// <summary>
        /// 対象パターンの可能性があります。
        /// </summary>
        Matchable = 0x01,
        /// <summary>
        /// 対象パターンと判定されました。
        /// </summary>
        Match = 0x02,
    }
    /// <summary>
    /// <para>パターンの種別を表示する列挙子です。</para>
    /// </summary>
    public enum PatternType {
        /// <summary>
        /// <para>変更位置の取消欠落のみを記入しているとき</para>
        /// </summary>
        Missing = 0x00,
        /// <summary>
        /// <para>関連文字中にて誤字を発見したとき</para>
        /// </summary>
        Error = 0x01,
        /// <summary>
        /// <para>関連文字中にて左下付きを記入したとき</para>
        /// </summary>
        Subscript ,
        /// <summary>
        /// <para>関連文字中にて脱字しているとき</para>
        /// </summary>
        Omission ,
        /// <summary>
        /// <para>良の表示のみを記入しているとき</para>
        /// </summary>
        SpaceSubscript ,
        /// <summary>
        /// <para>可の表示のみを記入しているとき</para>
        /// </summary>
        SpaceOmission ,
        /// <summary>
        /// <para>関連箇所に左下付きを記入しているとき（可の表示毎）</para>
        /// </summary>
        IntervalSubscript ,
        /// <summary>
        /// <para>関連箇所を脱字しているとき（可の表示毎）</para>
        /// </summary>
        IntervalOmission ,
    }
}
