/*
 * Tests the order of PriorityQueue that Resolve relies on. Pop returns items in ascending comparer
 * order, keeping duplicates, and Peek and TryPeek read the top without removing it. A null
 * comparer is rejected, and reading an empty queue throws or returns false.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace MelvoVik.Tests {
    public class PriorityQueueTests {
        [Fact]
        public void PopReturnsItemsInComparerOrder() {
            var queue = new PriorityQueue<int>(Comparer<int>.Default);
            foreach(var item in new[] { 5, 1, 8, 3, 9, 2, 7, 3 }) queue.Push(item);
            int top;
            Assert.True(queue.TryPeek(out top));
            Assert.Equal(1, top);
            // Peek leaves the count at eight, so all eight items are still popped below.
            Assert.Equal(1, queue.Peek());
            var popped = new List<int>();
            while(queue.Count > 0) popped.Add(queue.Pop());
            Assert.Equal(new[] { 1, 2, 3, 3, 5, 7, 8, 9 }, popped);
        }

        [Fact]
        public void QueueRejectsNullComparerAndEmptyReads() {
            Assert.Throws<ArgumentNullException>(() => new PriorityQueue<int>(null));
            var queue = new PriorityQueue<int>(Comparer<int>.Default);
            Assert.Throws<InvalidOperationException>(() => queue.Pop());
            Assert.Throws<InvalidOperationException>(() => queue.Peek());
            int top;
            Assert.False(queue.TryPeek(out top));
        }
    }
}
