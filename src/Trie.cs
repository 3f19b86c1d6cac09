using System;
using System.Collections.Generic;
using System.Text;

namespace Ixronex.Common
{
    /// <summary>
    /// Collection class designed for fast retrieval of items using prefixes.
    /// 
    /// This class is designed so that the number of items in it with a given
    /// prefix (or items starting from a given index) can be calculated in
    /// constant time.
    /// 
    /// This class can raise a Changed event when the collection changes.
    /// 
    /// Users of the class may also want to use the TrieListControl, which is a
    /// control combining a text box and a list box, designed to display the
    /// results of a query on a Trie.
    /// </summary>
    /// 
    /// <remarks>
    /// When using this as data for a BindingSource, make sure to also attach
    /// the Changed event on this class to the ResetBindings method, so the
    /// view will be refreshed whenever the data changes.
    /// </remarks>
    /// 
    /// <typeparam name="T">
    /// The type of object to store in this collection.
    /// </typeparam>
    internal class Trie<T>
    {
        private Node<T> _root;
        private int _totalItemCount;
        private bool _isCaseSensitive;
        private bool _splitAtWhitespace;
        private bool _splitAtCaps;

        /// <summary>
        /// Constructs a new instance of the Trie class.
        /// </summary>
        /// 
        /// <param name="isCaseSensitive">
        /// Whether this Trie should be case-sensitive.
        /// </param>
        /// <param name="splitAtWhitespace">
        /// Whether to add the individual words of compound names to this
        /// Trie.
        /// </param>
        /// <param name="splitAtCaps">
        /// Whether to compound names with internal capitals should also
        /// be stored in their component parts in the Trie.
        /// </param>
        public Trie(bool isCaseSensitive, bool splitAtWhitespace, bool splitAtCaps)
        {
            _root = null;
            _totalItemCount = 0;
            _isCaseSensitive = isCaseSensitive;
            _splitAtWhitespace = splitAtWhitespace;
            _splitAtCaps = splitAtCaps;
        }

        #region Properties

        /// <summary>
        /// Whether this collection is case-sensitive.
        /// </summary>
        public bool IsCaseSensitive
        {
            get { return _isCaseSensitive; }
        }

        /// <summary>
        /// Whether whitespace-delimited multiword names are stored as
        /// multiple Trie entries (and still equal as the same item).
        /// </summary>
        public bool SplitAtWhitespace
        {
            get { return _splitAtWhitespace; }
        }

        /// <summary>
        /// Internally capitalised words are stored as multiple entries
        /// (but still count as one entry).
        /// </summary>
        public bool SplitAtCaps
        {
            get { return _splitAtCaps; }
        }

        /// <summary>
        /// The number of distinct items in this collection.
        /// </summary>
        public int Count
        {
            get { return GetItemCount(""); }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised whenever the contents of this Trie change.
        /// </summary>
        public event EventHandler Changed;

        #endregion

        #region Methods

        /// <summary>
        /// Remove all items and reset any other state.
        /// </summary>
        public void Clear()
        {
            _root = null;
            _totalItemCount = 0;

            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Insert an item into the Trie.
        /// </summary>
        /// 
        /// <param name="item">
        /// The item to insert.
        /// </param>
        public void AddItem(T item)
        {
            // Items are keyed by ToString(), so an item's name can only change while it is outside
            // the Trie; otherwise RemoveItem splits a different key than AddItem stored.
            string key = GetKey(item);

            List<string> words = SplitKey(key);
            // Sorting lets each word share a run of leading characters with the one before it, and
            // that shared length is the magicPrefixLength handed on below.
            words.Sort();

            string lastWordAdded = "";
            foreach (string word in words)
            {
                string usedWord = word;
                if (!IsCaseSensitive)
                {
                    usedWord = usedWord.ToLower();
                }

                // Length of the common prefix between this word and the previous sorted word. With
                // "font" then "fontsize" it is 4; with "arial" then "bold" it is 0.
                int magicPrefixLength = 0;
                while (magicPrefixLength < lastWordAdded.Length)
                {
                    if (magicPrefixLength >= usedWord.Length)
                        break;
                    if (lastWordAdded[magicPrefixLength] != usedWord[magicPrefixLength])
                        break;

                    magicPrefixLength++;
                }

                AddItemInternal(usedWord, item, magicPrefixLength);

                lastWordAdded = usedWord;
            }

            // The total goes up once per item, not once per word, so Count and the empty-prefix
            // query treat a split name as a single item.
            _totalItemCount++;

            // Raised after every word is stored, so handlers that rebuild a view see the finished
            // item.
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Remove an item from the Trie.
        /// </summary>
        /// 
        /// <param name="item">
        /// The item to remove.
        /// </param>
        public void RemoveItem(T item)
        {
            // Must split the key exactly as AddItem did so that every word path stored for the
            // item is walked and decremented.
            string key = GetKey(item);

            List<string> words = SplitKey(key);

            foreach (string word in words)
            {
                if (IsCaseSensitive)
                {
                    RemoveItemInternal(word, item);
                }
                else
                {
                    RemoveItemInternal(word.ToLower(), item);
                }
            }

            // Paired with the increment in AddItem; removing an item that was never added throws
            // from RemoveItemInternal before this line is reached.
            _totalItemCount--;

            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Rebuilds the Trie from every item except the one given, with Changed detached so the
        /// re-adds raise nothing. Every item equal to itemToRemove is dropped, not only the first
        /// one.
        /// </summary>
        private void SafeRemoveItem(T itemToRemove)
        {
            EventHandler backup = Changed;
            Changed = null;

            // The items are copied into a list before Clear, because Clear discards the node tree
            // the copy is read from.
            IList<T> allItems = GetAllItems();
            Clear();
            foreach (T t in allItems)
            {
                if (!t.Equals(itemToRemove))
                    AddItem(t);
            }

            Changed = backup;
        }

        /// <summary>
        /// Internal implementation for adding an item to the Trie.
        /// </summary>
        /// <param name="key">
        /// The name of the item to add.
        /// </param>
        /// <param name="item">
        /// The item to add.
        /// </param>
        /// <param name="magicPrefixLength">
        /// A special length that causes occurences of the same item to
        /// properly count as different items (in the sense that they
        /// increment the count of matches by a prefix).
        /// </param>
        private void AddItemInternal(string key, T item, int magicPrefixLength)
        {
            // Words come from SplitKey, which also gives the whole name, so an item with an empty
            // name arrives here as an empty word and is rejected with an ArgumentException.
            if (key == null)
                throw new ArgumentNullException("key");
            if (item == null)
                throw new ArgumentNullException("item");
            if (key.Length < 1)
                throw new ArgumentException("Key cannot have zero-length.", "key");

            Node<T> node = _root;
            Node<T> prevNode = null;

            // Walks one level down per character. At each level the siblings are a Right-linked
            // list kept in ascending Key order, and LocateChar picks how to match or splice the
            // new node.
            for (int i = 0; i < key.Length; i++)
            {
                char c = key[i];
                Result result = LocateChar(node, c);

                if (result is NewResult)
                {
                    // A node at depth i+1 keeps counts for prefix lengths 0 to i+1. ItemCount[j]
                    // is the number of items under this node whose matching word begins with the
                    // query's first j characters.
                    node = new Node<T>(i + 1);
                    for (int j = 0; j <= i + 1; ++j)
                    {
                        // DoubleCounts skips a length when another word of the same item already
                        // counts for that prefix, so each item is counted at most once per prefix
                        // length.
                        if (DoubleCounts(key, key.Substring(0, j), item))
                            continue;

                        node.ItemCount[j]++;
                    }
                    node.Key = c;
                    node.Values = new List<T>(1);
                    if (_root == null)
                        _root = node;
                }
                else if (result is AtResult)
                {
                    AtResult atResult = (AtResult)result;
                    node = atResult.MatchingNode;
                    for (int j = 0; j <= i + 1; ++j)
                    {
                        if (DoubleCounts(key, key.Substring(0, j), item))
                            continue;

                        node.ItemCount[j]++;
                    }
                }
                else if (result is InBetweenResult)
                {
                    InBetweenResult inBetweenResult = (InBetweenResult)result;
                    node = new Node<T>(i + 1);
                    for (int j = 0; j <= i + 1; ++j)
                    {
                        if (DoubleCounts(key, key.Substring(0, j), item))
                            continue;

                        node.ItemCount[j]++;
                    }
                    node.Key = c;
                    node.Values = new List<T>(1);
                    node.Right = inBetweenResult.AfterNode;
                    inBetweenResult.BeforeNode.Right = node;
                }
                else if (result is BeforeResult)
                {
                    BeforeResult beforeResult = (BeforeResult)result;

                    // Splicing in front of the list head: the old head's contents move to a new
                    // node and the head object is reused for c. This keeps the parent's Down link,
                    // or _root, pointing at the first sibling without rewiring it.
                    Node<T> nextNode = new Node<T>(i + 1);
                    nextNode.Key = beforeResult.FirstNode.Key;
                    // The ItemCount array is moved as it is, so the moved node keeps counts sized
                    // for depth i+1.
                    nextNode.ItemCount = beforeResult.FirstNode.ItemCount;
                    nextNode.Down = beforeResult.FirstNode.Down;
                    nextNode.Right = beforeResult.FirstNode.Right;
                    nextNode.IsWord = beforeResult.FirstNode.IsWord;
                    nextNode.Values = beforeResult.FirstNode.Values;
                    
                    node = beforeResult.FirstNode;

                    node.Key = c;
                    // A fresh array is needed because the old one now belongs to nextNode.
                    node.ItemCount = new int[i + 2];
                    for (int j = 0; j <= i + 1; ++j)
                    {
                        if (DoubleCounts(key, key.Substring(0, j), item))
                            continue;

                        node.ItemCount[j]++;
                    }
                    node.Down = null;
                    node.Right = nextNode;
                    node.IsWord = false;
                    node.Values = new List<T>(1);
                }
                else if (result is AfterResult)
                {
                    AfterResult afterResult = (AfterResult)result;
                    node = new Node<T>(i + 1);
                    for (int j = 0; j <= i + 1; ++j)
                    {
                        if (DoubleCounts(key, key.Substring(0, j), item))
                            continue;

                        node.ItemCount[j]++;
                    }
                    node.Key = c;
                    node.Values = new List<T>(1);
                    afterResult.LastNode.Right = node;
                }

                // Link the next letter down from this one, if this is the first
                // node we have created in this run.
                if (prevNode != null && prevNode.Down == null)
                {
                    prevNode.Down = node;
                }

                // Move down to the next letter of this word, setting prevNode so
                // the next iteration knows whether to notify the previous node.
                prevNode = node;
                node = node.Down;
            }

            // If we have matched and current node is end of a word, associate the
            // item with the match.
            node = prevNode;
            // prevNode is the node for the last character. The key is never empty here, so it is
            // never null.
            node.IsWord = true;
            node.Values.Add(item);
        }

        /// <summary>
        /// Internal implementation for removing an item from the Trie.
        /// </summary>
        /// <param name="key">
        /// The name of the item to remove.
        /// </param>
        /// <param name="item">
        /// The item to add.
        /// </param>
        private void RemoveItemInternal(string key, T item)
        {
            // The lookup for removal also decrements ItemCount along the path as it walks, so it
            // runs exactly once per stored word, and only once the item is known to be stored there.
            Node<T> node = TryFindNode(key);
            if (node == null || !node.Values.Contains(item))
                throw new ArgumentOutOfRangeException("item");
            TryFindNodeForRemove(key, item);

            // Several items can share one word node. Only the item is removed while others remain,
            // and the node stays in place while it still has children.
            node.Values.Remove(item);
            if (node.Values.Count > 0)
                return;

            node.IsWord = false;
            if (node.Down != null)
                return;

            if (key.Length > 1)
            {
                // Finding the parent repeats a walk from the root, but without forRemove, so the
                // counts are not decremented a second time.
                Node<T> parent = TryFindNode(key.Substring(0, key.Length - 1));
                Node<T> child = parent.Down;

                if (child == node)
                {
                    if (node.Right != null)
                    {
                        // Unlinking the head of a sibling list moves the parent's Down to the next
                        // sibling, keeping the sorted order intact.
                        parent.Down = node.Right;
                    }
                    else
                    {
                        parent.Down = null;
                        RemoveUselessKeys(key);
                    }
                }
                else
                {
                    // The node is known to sit somewhere in this sibling list, because the same
                    // path walk just found it.
                    while (child.Right != node)
                    {
                        child = child.Right;
                    }
                    child.Right = node.Right;
                }
                return;
            }

            // A one-character key sits in the top-level sibling list, which starts at _root.
            Node<T> prev = _root;
            if (prev == node)
            {
                _root = node.Right;
                return;
            }

            while (prev.Right != node)
            {
                prev = prev.Right;
            }
            prev.Right = node.Right;
        }

        private void RemoveUselessKeys(string key)
        {
            Node<T> node = _root;
            Node<T> prevNode = null;

            for (int i = 0; i < key.Length - 1; i++)
            {
                char c = key[i];
                Result result = LocateChar(node, c);

                // The cast assumes every prefix of key is still present. This holds because only
                // the leaf at the end of the path has been unlinked so far.
                node = ((AtResult)result).MatchingNode;

                bool hasAnyItems = false;
                for (int j = 0; j <= i + 1; j++)
                {
                    if (node.ItemCount[j] > 0)
                        hasAnyItems = true;
                }

                if (!hasAnyItems)
                {
                }

                prevNode = node;
                node = node.Down;
            }
        }

        /// <summary>
        /// Does this Trie contain this item?
        /// </summary>
        public bool Contains(T item)
        {
            // GetItems uses the full name as the prefix, so it also returns items whose names are
            // longer. Equals then filters out everything but the item itself.
            IList<T> items = GetItems(GetKey(item));
            foreach (T t in items)
            {
                if (t.Equals(item))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Does this Trie contain this key?
        // A Trie is a key-value store in which only prefixes are indexed.  This means that a
        // query can return an item with more information, and it needs to be filtered out if
        // its full key doesn't match the query. For exmaple, the query "Er" would return both
        // "Er" and "Erosion", so this method is a way to search the Trie in which you would
        // have to explicitly state "Erosion" if you wanted to see it in the query results.
        /// </summary>
        public bool ContainsKey(string key)
        {
            IList<T> items = GetItems(key);
            foreach (T t in items)
            {
                // Compared against ToString, ignoring case where the Trie is case-insensitive, as
                // GetItems was.
                if (string.Equals(GetKey(t), key, IsCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Instead of giving the items themselves, just tell how many items have a
        /// given prefix.
        /// </summary>
        /// 
        /// <remarks>
        /// <para>
        /// This runs in constant time.
        /// </para>
        /// <para>
        /// The prefix just needs to match the first characters of the full name,
        /// not a whole subword, so as long as a name has the prefix it is counted.
        /// </para>
        /// </remarks>
        /// 
        /// <param name="prefix">
        /// The prefix to search for.
        /// </param>
        /// 
        /// <returns>
        /// The number of items in this collection which have that prefix.
        /// </returns>
        public int GetItemCount(string prefix)
        {
            if (prefix == null)
                throw new ArgumentNullException("prefix");

            // Must lower-case here just as AddItem does, or an upper-case query would never reach
            // the lower-case nodes.
            if (!IsCaseSensitive)
                prefix = prefix.ToLower();

            if (_root == null)
                return 0;

            if (prefix.Length == 0)
            {
                // An empty prefix uses the item total, because no single node's counts cover the
                // whole top-level list.
                return _totalItemCount;
            }

            Node<T> node = _root;
            Node<T> prevNode = null;

            for (int i = 0; i < prefix.Length; i++)
            {
                char c = prefix[i];

                if (node == null)
                    return 0;

                Result result = LocateChar(node, c);
                if (!(result is AtResult))
                    return 0;

                node = ((AtResult)result).MatchingNode;
                prevNode = node;
                node = node.Down;
            }

            // Counts are read at the query's length: ItemCount[prefix.Length] on the node for the
            // last character. Example: for "ar", this is the count stored at index 2 of the 'r'
            // node.
            return prevNode.ItemCount[prefix.Length];
        }

        /// <summary>
        /// Get all items in the Trie. For an unsorted Trie, this is in
        /// alphabetical order.
        /// </summary>
        /// 
        /// <returns>
        /// A list of all items in this collection.
        /// </returns>
        public List<T> GetAllItems()
        {
            return GetItems("");
        }

        /// <summary>
        /// Get the items which start with a given prefix. For an unsorted
        /// Trie, this is in alphabetical order.
        /// </summary>
        /// 
        /// <param name="prefix">
        /// The prefix to search for.
        /// </param>
        /// 
        /// <returns>
        /// A list of all items in this collection which have the given
        /// prefix.
        /// </returns>
        public List<T> GetItems(string prefix)
        {
            return GetItems(prefix, 0, int.MaxValue);
        }

        /// <summary>
        /// Get the items which start with a given prefix. For an unsorted
        /// Trie, this is in alphabetical order.
        /// </summary>
        /// 
        /// <param name="prefix">
        /// The prefix to search for.
        /// </param>
        /// <param name="minimumIndex">
        /// The lower bound on the index of the items to retrieve.
        /// </param>
        /// <param name="maximumIndex">
        /// The upper bound on the index of the items to retrieve.
        /// </param>
        /// 
        /// <returns>
        /// A list of all items in this collection which have the given
        /// prefix.
        /// </returns>
        public List<T> GetItems(string prefix, int minimumIndex, int maximumIndex)
        {
            if (prefix == null)
                throw new ArgumentNullException("prefix");

            if (!IsCaseSensitive)
                prefix = prefix.ToLower();

            List<T> results = new List<T>();
            List<T> temp = new List<T>();

            if (_root == null)
                return results;

            if (prefix.Length < 1)
            {
                // noRight is false so the walk covers every top-level sibling.
                GetItems("", "", results, temp, _root, false, new TrieIndex(minimumIndex, maximumIndex, 0));
                return results;
            }

            Node<T> node = TryFindNode(prefix);
            if (node == null)
                return results;


            // noRight is true so the walk stays under the matched node and does not wander into
            // siblings that do not share the prefix.
            GetItems(prefix.Substring(0, prefix.Length - 1), prefix, results, temp, node, true, new TrieIndex(minimumIndex, maximumIndex, 0));

            return results;
        }

        /// <summary>
        /// Method used internally to find items in the Trie.
        /// </summary>
        private void GetItems(string prefix, string originalPrefix, List<T> list, List<T> listForRedundancy, Node<T> node, bool noRight, TrieIndex index)
        {
            // index.Current counts matches visited so far across the whole recursion. Items are
            // added only when it lies in [Minimum, Maximum).
            if (index.Current >= index.Maximum)
                return;

            if (node.IsWord)
            {
                foreach (T item in node.Values)
                {
                    // An item reachable through several of its words is listed only at the word
                    // DoubleCounts picks, so each item appears once.
                    if (!DoubleCounts(prefix + node.Key, originalPrefix, item))
                    {
                        if (index.Current >= index.Minimum)
                            list.Add(item);
                        index.Current++;
                    }
                    listForRedundancy.Add(item);

                    if (index.Current >= index.Maximum)
                        return;
                }
            }

            if (node.Down != null)
            {
                Node<T> child = node.Down;
                // Whole sibling subtrees that end before Minimum are skipped using their stored
                // counts, without visiting any items inside them.
                int childItemCount = child.ItemCount[originalPrefix.Length];
                while (child != null)
                {
                    if (childItemCount + index.Current >= index.Minimum)
                        break;
                    index.Current += childItemCount;
                    child = child.Right;
                    if (child != null)
                        childItemCount = child.ItemCount[originalPrefix.Length];
                }

                if (child != null)
                    GetItems(prefix + node.Key, originalPrefix, list, listForRedundancy, child, false, index);
            }
            if (!noRight && node.Right != null)
            {
                GetItems(prefix, originalPrefix, list, listForRedundancy, node.Right, false, index);
            }
        }

        /// <summary>
        /// Node representing a single character in the Trie.
        /// </summary>
        private class Node<U>
        {
            public char Key;
            public Node<U> Right;
            public Node<U> Down;
            public bool IsWord;
            public List<U> Values;

            public int[] ItemCount;

            /// <summary>
            /// prefixLength is the node's depth; the array has one slot more so index 0 can hold
            /// the count for the empty prefix.
            /// </summary>
            public Node(int prefixLength)
            {
                ItemCount = new int[prefixLength + 1];
            }

            public override string ToString()
            {
                StringBuilder str = new StringBuilder();
                if (IsWord)
                    str.Append("*");
                str.Append(string.Format("key={0},", Key));
                str.Append("  { ");
                str.Append(ItemCount[0]);
                for (int i = 1; i < ItemCount.Length; i++)
                {
                    str.Append(", ");
                    str.Append(ItemCount[i]);
                }
                str.Append(" }");
                return str.ToString();
            }
        }

        /// <summary>
        /// Abstract base class for results from one-dimensional searches on nodes.
        /// </summary>
        private abstract class Result
        {
            protected Result()
            {
            }
        }

        /// <summary>
        /// Result from a one-dimensional search, when the result is that there is
        /// no matching node because there are no other nodes.
        /// </summary>
        private class NewResult : Result
        {
            public NewResult()
            {
            }
        }

        /// <summary>
        /// Result from a one-dimensional search, when the result is that the
        /// matching node is there is an exact match.
        /// </summary>
        private class AtResult : Result
        {
            public Node<T> MatchingNode;

            public AtResult(Node<T> matchingNode)
            {
                MatchingNode = matchingNode;
            }
        }

        /// <summary>
        /// Result from a one-dimensional search, when the result is that there
        /// is no matching node, but this node should be inserted between two
        /// other nodes.
        /// </summary>
        private class InBetweenResult : Result
        {
            public Node<T> BeforeNode;
            public Node<T> AfterNode;

            public InBetweenResult(Node<T> beforeNode, Node<T> afterNode)
            {
                BeforeNode = beforeNode;
                AfterNode = afterNode;
            }
        }

        /// <summary>
        /// Result from a one-dimensional search, when the result is that there
        /// is no matching node, but this node should be inserted at the start
        /// of a list of nodes.
        /// </summary>
        private class BeforeResult : Result
        {
            public Node<T> FirstNode;

            public BeforeResult(Node<T> firstNode)
            {
                FirstNode = firstNode;
            }
        }

        /// <summary>
        /// Result from a one-dimensional search, when the result is that there
        /// is no matching node, but this node should be inserted at the end of
        /// a list of nodes.
        /// </summary>
        private class AfterResult : Result
        {
            public Node<T> LastNode;

            public AfterResult(Node<T> lastNode)
            {
                LastNode = lastNode;
            }
        }

        #region Private Helper Methods

        private Node<T> TryFindNode(string prefix)
        {
            return InternalTryFindNode(prefix, false, default(T));
        }

        private Node<T> TryFindNodeForRemove(string prefix, T item)
        {
            return InternalTryFindNode(prefix, true, item);
        }

        private Node<T> InternalTryFindNode(string prefix, bool forRemove, T item)
        {
            Node<T> node = _root;
            Node<T> prevNode = null;


            for (int i = 0; i < prefix.Length; i++)
            {
                char c = prefix[i];

                if (node == null)
                    return null;

                Result result = LocateChar(node, c);
                if (!(result is AtResult))
                    return null;

                node = ((AtResult)result).MatchingNode;
                if (forRemove)
                {
                    // This mirrors the increment loop in AddItemInternal, so DoubleCounts must
                    // give the same answers now as it did when the item was added.
                    for (int j = 0; j <= i + 1; j++)
                    {
                        if (DoubleCounts(prefix, prefix.Substring(0, j), item))
                            continue;

                        node.ItemCount[j]--;
                    }
                }
                prevNode = node;
                node = node.Down;
            }

            return prevNode;
        }

        /// <summary>
        /// Helper method to indicate whether the throw-away return values of
        /// GetItems are relevant.  (Whether a particular item truly matches
        /// for another node than the last node it is found at.)
        /// </summary>
        private bool DoubleCounts(string lead, string originalLead, object item)
        {
            string key = GetKey(item);
            if (!IsCaseSensitive)
            {
                lead = lead.ToLower();
                originalLead = originalLead.ToLower();
            }

            List<string> words = SplitKey(key);
            for (int i = 0; i < words.Count; i++)
            {
                string word = words[i];
                if (!IsCaseSensitive)
                    word = word.ToLower();

                if (!word.StartsWith(originalLead))
                    continue;

                // Comparing the first matching word to lead decides ownership. For example, with
                // words "Sans" and "Sans Serif" and prefix "sans", only the path for "sans" counts
                // the item.
                if (word == lead)
                    return false;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Get the key for a given item.
        /// </summary>
        private string GetKey(object item)
        {
            return item.ToString();
        }

        /// <summary>
        /// Entries inside the Trie must be tagged by indices. They are actually
        /// tagged by subset, not simply by index, and the subset will of course
        /// vary from run to run.
        /// 
        /// Because of the way subsets are kept track of, it is essential that the
        /// subsets that this function returns be in alphabetical order.
        /// </summary>
        private List<string> SplitKey(string key)
        {
            if (!SplitAtCaps && !SplitAtWhitespace)
            {
                List<string> singletonWords = new List<string>(1);
                singletonWords.Add(key);
                return singletonWords;
            }

            List<string> words = new List<string>();
            StringBuilder currentWord = new StringBuilder();
            foreach (char c in key)
            {
                if (Char.IsWhiteSpace(c))
                {
                    if (SplitAtWhitespace)
                    {
                        if (currentWord.Length > 0)
                        {
                            if (!words.Contains(currentWord.ToString()))
                                words.Add(currentWord.ToString());

                            currentWord.Remove(0, currentWord.Length);
                        }
                    }
                    else
                    {
                        currentWord.Append(c);
                    }
                }
                // An upper-case character starts a new word when SplitAtCaps is set. A whitespace
                // character is also checked here, but it is never upper case, so it gets no second
                // handling.
                if (Char.IsUpper(c))
                {
                    if (SplitAtCaps && currentWord.Length > 0)
                    {
                        if (!words.Contains(currentWord.ToString()))
                            words.Add(currentWord.ToString());

                        currentWord.Remove(0, currentWord.Length);
                    }

                    currentWord.Append(c);
                }
                if (!Char.IsWhiteSpace(c) && !Char.IsUpper(c))
                {
                    currentWord.Append(c);
                }
            }
            // The final word is added only when it is not empty, as in the whitespace branch, since
            // a name can end in whitespace and AddItemInternal rejects empty words.
            if (currentWord.Length > 0 && !words.Contains(currentWord.ToString()))
                words.Add(currentWord.ToString());

            if (!words.Contains(key))
                words.Add(key);

            return words;
        }

        private static Result LocateChar(Node<T> node, char c)
        {
            if (node == null)
            {
                return new NewResult();
            }

            Node<T> prevNode = null;
            Node<T> currentNode = node;

            // Sibling lists are sorted by char code, so the scan can stop at the first Key that is
            // not less than c.
            while (currentNode != null && currentNode.Key < c)
            {
                prevNode = currentNode;
                currentNode = currentNode.Right;
            }

            if (currentNode != null && currentNode.Key == c)
            {
                return new AtResult(currentNode);
            }
            else if (prevNode == null)
            {
                // currentNode is the list head here and is never null, because an empty list
                // returns NewResult above.
                return new BeforeResult(currentNode);
            }
            else if (currentNode == null)
            {
                return new AfterResult(prevNode);
            }
            else
            {
                return new InBetweenResult(prevNode, currentNode);
            }
        }

        private class TrieIndex
        {
            public int Minimum;
            public int Maximum;
            public int Current;

            public TrieIndex(int minimum, int maximum, int current)
            {
                Minimum = minimum;
                Maximum = maximum;
                Current = current;
            }

            public override string ToString()
            {
                return string.Format("{0} on [{1}, {2}]", Current, Minimum, Maximum);
            }
        }

        #endregion

        #endregion
    }
}
