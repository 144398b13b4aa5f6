/*
 * Checks RadLinkedList as a ring: additions at both ends, removals down to empty, and what a walk
 * sees when it removes the node it stands on.
 */
using System;
using RalriVo.DataStructures;
using Xunit;

namespace RalriVo.Tests
{
    public class RadLinkedListTests
    {
        /// <summary>
        /// AddFirst after two AddLast calls gives 1, 2, 3, so both ends are exercised in one
        /// fixture.
        /// </summary>
        private static RadLinkedList<int> OneTwoThree()
        {
            RadLinkedList<int> list = new RadLinkedList<int>();
            list.AddLast(2);
            list.AddLast(3);
            list.AddFirst(1);
            return list;
        }

        [Fact]
        public void AddFirstAndAddLastKeepTheOrderInARing()
        {
            RadLinkedList<int> list = OneTwoThree();

            Assert.Equal(3, list.Count);
            Assert.Equal(1, list.First.Value);
            Assert.Equal(2, list.First.Next.Value);
            Assert.Equal(3, list.Last.Value);
            // The ends link to each other, so a walk wraps around instead of reaching null.
            Assert.Same(list.First, list.Last.Next);
            Assert.Same(list.Last, list.First.Previous);
        }

        [Fact]
        public void RemoveFirstAndRemoveLastTakeTheEndsUntilTheListIsEmpty()
        {
            RadLinkedList<int> list = OneTwoThree();

            list.RemoveFirst();
            Assert.Equal(2, list.First.Value);
            list.RemoveLast();
            Assert.Equal(2, list.Last.Value);
            Assert.Same(list.First, list.Last);
            Assert.Equal(1, list.Count);

            list.RemoveLast();
            // On an empty list both ends read null and either removal throws
            // InvalidOperationException.
            Assert.Null(list.First);
            Assert.Null(list.Last);
            Assert.Equal(0, list.Count);
            Assert.Throws<InvalidOperationException>(() => list.RemoveFirst());
            Assert.Throws<InvalidOperationException>(() => list.RemoveLast());
        }

        [Fact]
        public void AWalkThatRemovesTheNodeItStandsOnEnds()
        {
            RadLinkedList<int> list = OneTwoThree();
            int steps = 0;

            for (RadLinkedListNode<int> node = list.First; node != null; node = node.Next)
            {
                // RemoveFirst takes out the current node, after which its Next reads null, so the
                // loop stops after one step while two nodes remain.
                list.RemoveFirst();
                steps++;
            }

            Assert.Equal(1, steps);
            Assert.Equal(2, list.Count);
        }
    }
}
