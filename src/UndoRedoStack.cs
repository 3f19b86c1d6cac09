using System;
using System.Collections.Generic;
using System.Text;

namespace Ixronex.Common
{
	/// <summary>
	/// A list of states with a cursor; index 0 holds the initial state, which can never be undone
	/// past.
	/// </summary>
	class UndoRedoStack<T>
	{
		private List<T> _list;
		/// <summary>
		/// Index of the current item; always between 0 and _list.Count - 1.
		/// </summary>
		private int _current;

		/// <summary>
		/// Uses default(T), null for reference types, as the initial item.
		/// </summary>
		public UndoRedoStack() : this(default(T)) { }

		public UndoRedoStack(T initialItem)
		{
			_list = new List<T>();
			_list.Add(initialItem);
			_current = 0;
		}

		/// <summary>
		/// The number of items held on the stack besides the initial item.
		/// </summary>
		public int Length {
			get {
				return _list.Count - 1;
			}
		}

		/// <summary>
		/// Value at the current position of the stack.
		/// </summary>
		public T CurrentItem {
			get {
				return _list[_current];
			}
		}

		/// <summary>
		/// <c>true</c> if <c>Undo</c> can be called.
		/// </summary>
		public bool CanUndo {
			get {
				return (_current - 1) >= 0;
			}
		}

		/// <summary>
		/// <c>true</c> if <c>Redo</c> can be called.
		/// </summary>
		public bool CanRedo {
			get {
				return (_current + 1) < _list.Count;
			}
		}

		/// <summary>
		/// Undoes a <c>Push</c> action and returns the new current value.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">No more items are available to undo.</exception>
		public T Undo()
		{
			if (!CanUndo) {
				throw new InvalidOperationException("No undo items are available.");
			}
			// Items after the cursor are kept, so Redo can return to them.
			--_current;
			return _list[_current];
		}

		/// <summary>
		/// Redoes a <c>Push</c> action and returns the new current value.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">No more items are available to redo.</exception>
		public T Redo()
		{
			if (!CanRedo) {
				throw new InvalidOperationException("No redo items are available.");
			}
			++_current;
			return _list[_current];
		}

		/// <summary>
		/// Pushes a new item onto the stack. If there are any currently undone items
		/// they are discarded.
		/// </summary>
		public void Push(T item)
		{
			// Items A, B, C with A current: pushing D drops B and C, leaving A, D with D current.
			if (CanRedo) {
				// we're not at the end of the list, so remove all the remaining entries
				// Note that we need to remove from index 'current + 1' to the end of the list
				_list.RemoveRange(_current + 1, _list.Count - (_current + 1));
			}
			_list.Add(item);
			++_current;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < _list.Count; i++)
			{
				T item = _list[i];
				if (i == _current) {
					sb.Append("--> ");
				} else {
					sb.Append("    ");
				}
				sb.Append(item);
				sb.Append("\n");
			}
			return sb.ToString();
		}
	}
}
