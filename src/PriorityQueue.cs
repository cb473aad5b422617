using System;
using System.Collections.Generic;
using System.Linq;

namespace MelvoVik {
    /// <summary>
    /// <para>優先度付きキューのクラスです。</para>
    /// </summary>
    /// <typeparam name="TItem"></typeparam>
    public class PriorityQueue<TItem> {
        /// <summary>
        /// 内部値格納リスト
        /// </summary>
        private readonly List<TItem> items = new List<TItem>();
        /// <summary>
        /// 比較用コンパレータ
        /// </summary>
        private readonly IComparer<TItem> comparer;

        /// <summary>
        /// 指定したコンパレータを使用して、<see cref="T:MelvoVik.PriorityQueue`1"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="comparer">要素を比較するときに使用する <see cref="T:System.Collections.Generic.IComparer`1"/> の実装。</param>
        /// <exception cref="ArgumentNullException"><paramref name="comparer" /> が null の場合。</exception>
        public PriorityQueue(IComparer<TItem> comparer) {
            if(comparer == null) throw new ArgumentNullException("comparer");
            // Items form a binary min-heap under this comparer: the item that compares lowest sits
            // at index 0 and is what Peek and Pop return.
            this.comparer = comparer;
        }

        /// <summary>
        /// キューの末尾に値を挿入します。
        /// </summary>
        /// <param name="item">挿入する値。</param>
        public void Push(TItem item) {
            // アイテムをリスト末尾に追加
            this.items.Add(item);
            // This sifts up: the new item swaps with its parent only while it compares strictly
            // lower, so equal items do not come out in insertion order. The parent of index 5 is
            // (5-1)/2 = 2.
            var currentIndex = this.items.Count - 1;
            var flag = true;
            while(flag) {
                // すでに最小位置なら終了
                if(currentIndex == 0) break;
                // 親ノードを取得
                var parentIndex = (currentIndex - 1) / 2;
                // 比較・入れ替え・フラグ取得
                flag = this.CompareAndSwap(currentIndex, parentIndex);
                // 入れ替わったら現在位置更新
                if(flag) currentIndex = parentIndex;
            }
        }

        /// <summary>
        /// 現在の<see cref="T:MelvoVik.PriorityQueue`1"/> の先頭にあるオブジェクトを削除して返します。
        /// </summary>
        /// <returns>現在のキューの先頭にあるオブジェクト。</returns>
        /// <remarks>このメソッドはキューからオブジェクトを削除します。オブジェクトを削除せずに取得する場合は、<see cref="Peek"/> を使用します。</remarks>
        /// <exception cref="InvalidOperationException"> <see cref="T:MelvoVik.PriorityQueue`1"/> が空です。</exception>
        public TItem Pop() {
            // 空なら例外
            if(this.items.Count == 0) { throw new InvalidOperationException("Queue is empty."); }
            // 要素を取り出しておく
            TItem ret = this.items[0];
            // リスト末尾の比較位置を計算
            var lastIndex = this.items.Count - 1;
            // リスト末尾を先頭へ持ってくる
            if(lastIndex > 0) {
                // The last item is copied to the root before RemoveAt, because after removal
                // lastIndex would be out of range.
                this.items[0] = this.items[lastIndex];
                this.items.RemoveAt(lastIndex);
                var currentIndex = 0;
                var flag = true;
                while(flag) {
                    // This sifts down: the moved item swaps with its preferred child while that
                    // child compares strictly lower. The loop stops at a leaf or when no swap
                    // happens.
                    var childIndex = this.GetPrimaryChildIndex(currentIndex);
                    // 子要素がなければ終了
                    if(childIndex < 0) { break; }
                    // 比較・取り替え・フラグ取得
                    flag = this.CompareAndSwap(childIndex, currentIndex);
                    // 入れ替わった場合は現在位置を更新
                    if(flag) currentIndex = childIndex;
                }
            } else {
                // 最後の要素の場合はそのまま削除する
                this.items.RemoveAt(lastIndex);
            }
            return ret;
        }

        /// <summary>
        /// <see cref="T:MelvoVik.PriorityQueue`1"/> の先頭にあるオブジェクトを、削除せずに返します。
        /// </summary>
        /// <returns> <see cref="T:MelvoVik.PriorityQueue`1"/> の先頭にあるオブジェクトを返します。</returns>
        /// <remarks>このメソッドはキューからオブジェクトを削除しません。オブジェクトを削除する場合は、<see cref="Pop"/> を使用します。</remarks>
        /// <exception cref="InvalidOperationException"> <see cref="T:MelvoVik.PriorityQueue`1"/> が空です。</exception>
        public TItem Peek() {
            if(this.items.Count == 0) { throw new InvalidOperationException("Queue is empty."); }
            return this.items[0];
        }

        /// <summary>
        /// <see cref="T:MelvoVik.PriorityQueue`1"/> の先頭に値があれば、削除せずに取得します。
        /// </summary>
        /// <param name="item">
        /// このメソッドが戻るときに、キューの先頭のオブジェクトが格納されます。キューが空の場合は、型の既定値が格納されます。
        /// </param>
        /// <returns>値が <see cref="T:MelvoVik.PriorityQueue`1"/> の先頭に存在する場合は、TRUE。それ以外の場合は、FALSE。</returns>
        public bool TryPeek(out TItem item) {
            if(this.items.Count == 0) {
                item = default(TItem);
                return false;
            } else {
                item = this.items[0];
                return true;
            }
        }

        /// <summary>
        /// <see cref="T:MelvoVik.PriorityQueue`1"/> 内の要素の数を取得します。
        /// </summary>
        public int Count {
            get { return this.items.Count; }
        }

        /// <summary>
        /// 格納アイテムを破棄します。
        /// </summary>
        public void Clear() {
            this.items.Clear();
        }

        /// <summary>
        /// キュー内に要素が存在するかどうかを取得します。
        /// </summary>
        /// <param name="item"></param>
        /// <returns>item がキュー内にあると見なされる場合は、true。それ以外の場合は false。</returns>
        public bool Contains(TItem item) {
            // This is a linear search using the default equality of TItem, not the comparer.
            return this.items.Contains(item);
        }

        /// <summary>
        /// 指定インデックスの要素を比較し、引数が小さければ入れ替えます。
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        private bool CompareAndSwap(int lhs, int rhs) {
            // It swaps only on a strictly negative result. Callers pass the deeper index as lhs,
            // so true means the lower item moved up.
            var result = this.comparer.Compare(this.items[lhs], this.items[rhs]);
            if(result < 0) {
                var tmp = this.items[rhs];
                this.items[rhs] = this.items[lhs];
                this.items[lhs] = tmp;
                return true;
            } else return false;
        }

        /// <summary>
        /// 引数で指定したインデックス位置の子要素のうち、
        /// 優先すべきインデックス位置を取得する。
        /// </summary>
        /// <param name="parentIndex"></param>
        /// <returns></returns>
        private int GetPrimaryChildIndex(int parentIndex) {
            // This returns -1 when there are no children. On a tie between two children the right
            // one is returned, since the left wins only when it compares strictly lower.
            var finalIndex = this.items.Count - 1;
            // The children of index i sit at 2i+1 and 2i+2, e.g. index 1 has children 3 and 4.
            var lhsIndex = parentIndex * 2 + 1;
            var rhsIndex = parentIndex * 2 + 2;
            // 子ノードがなければ探索終了
            if(lhsIndex > finalIndex) {
                return -1;
            }
            // 右の子ノードがなければ左の子ノードを返す
            else if(rhsIndex > finalIndex) {
                return lhsIndex;
            }
            // 比較して、優先度が高い方を返す
            else if(this.comparer.Compare(this.items[lhsIndex], this.items[rhsIndex]) < 0) {
                return lhsIndex;
            } else {
                return rhsIndex;
            }
        }
    }
}
