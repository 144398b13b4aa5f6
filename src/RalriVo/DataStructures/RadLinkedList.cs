/*
 * Keeps values in a circular doubly linked list whose only stored entry point is the head, with
 * the tail reached as head.previous. AddFirst and AddLast both splice the new node in just before
 * the head, and differ only in whether the head then moves onto it. Removal relinks the
 * neighbours, advances the head if needed and clears the removed node's links, with count updated
 * on each insert and remove.
 */
using System;

namespace RalriVo.DataStructures
{
    // A minimal implementation of a "linked list".
    // Microsoft's LinkedList<T> internally uses version numbers 
    // to throw exceptions when the linked list is modified
    // during enumeration.
    //
    // This implementation DOES NOT thrown any exceptions when 
    // the list is modified during enumeration.
    public class RadLinkedList<T>
    {
        /// <summary>
        /// Null exactly when the list is empty; otherwise its previous is the last node because the
        /// ring closes back on itself.
        /// </summary>
        private RadLinkedListNode<T> head;
        private int count;

        public RadLinkedListNode<T> First
        {
            get
            {
                return head;
            }
        }

        public RadLinkedListNode<T> Last
        {
            get
            {
                if (head != null)
                {
                    return head.previous;
                }

                return null;
            }
        }

        public int Count
        {
            get
            {
                return count;
            }
        }

        public RadLinkedListNode<T> AddFirst(T value)
        {
            RadLinkedListNode<T> newNode = new RadLinkedListNode<T>(value);
            this.Add(newNode, true);
            return newNode;
        }

        public RadLinkedListNode<T> AddLast(T value)
        {
            RadLinkedListNode<T> newNode = new RadLinkedListNode<T>(value);
            this.Add(newNode, false);
            return newNode;
        }

        public void RemoveFirst()
        {
            if (head == null)
            {
                throw new InvalidOperationException("Cannot remove first node in an empty LinkedList.");
            }
            this.RemoveNode(head);
        }

        public void RemoveLast()
        {
            if (head == null)
            {
                throw new InvalidOperationException("Cannot remove last node in an empty LinkedList.");
            }
            this.RemoveNode(head.previous);
        }

        private void Add(RadLinkedListNode<T> newNode, bool isHead)
        {
            if (head == null)
            {
                this.InsertFirstNode(newNode);
            }
            else
            {
                // Inserting before the head places the node at the tail end of the ring; e.g. with
                // A,B, adding C gives A,B,C, and AddFirst then makes C the head, giving C,A,B.
                this.InsertNodeBefore(head, newNode);
            }

            if (isHead)
            {
                head = newNode;
            }
        }

        private void InsertFirstNode(RadLinkedListNode<T> newNode)
        {
            // A lone node is its own next and previous, so Last equals First from the start.
            newNode.next = newNode;
            newNode.previous = newNode;
            head = newNode;
            count++;
        }

        private void InsertNodeBefore(RadLinkedListNode<T> node, RadLinkedListNode<T> newNode)
        {
            newNode.next = node;
            newNode.previous = node.previous;
            // Order matters: node.previous must still hold the old predecessor when the new node
            // and that predecessor are linked, so it is overwritten last.
            node.previous.next = newNode;
            node.previous = newNode;
            count++;
        }

        private void RemoveNode(RadLinkedListNode<T> node)
        {
            // A node whose next is itself is the only one left.
            if (node.next == node)
            {
                head = null;
            }
            else
            {
                node.next.previous = node.previous;
                node.previous.next = node.next;
                
                // Removing the head moves it to the following node, so the old second node becomes
                // First.
                if (head == node) 
                {
                    head = node.next;
                }
            }

            // After clearing, a removed node's Next and Previous are null.
            node.Clear();
            count--;
        }
    }

    /// <summary>
    /// Links are set only by the list; while a node is in a list they wrap around, so the last
    /// node's Next is First and a walk must stop on returning to First rather than on null.
    /// </summary>
    public class RadLinkedListNode<T>
    {
        private T value;
        internal RadLinkedListNode<T> next;
        internal RadLinkedListNode<T> previous;

        public RadLinkedListNode(T value)
        {
            this.value = value;
        }

        public T Value
        {
            get
            {
                return value;
            }
        }

        public RadLinkedListNode<T> Next
        {
            get
            {
                return next;
            }
        }

        public RadLinkedListNode<T> Previous
        {
            get
            {
                return previous;
            }
        }

        internal void Clear()
        {
            next = null;
            previous = null;
        }
    }
}
