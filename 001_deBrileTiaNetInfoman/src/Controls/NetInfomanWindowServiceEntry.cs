/*
 * Named action paired with a guard: CanExecute calls the filter, Execute calls the action, and the
 * name is stored in upper case.
 */
using System;

namespace de.BrileTia.NetInfoman.Controls {
	public class NetInfomanWindowServiceEntry {
		private string _Description;
		private string _Name;

		private Action action;
		private Func<bool> filter;

		/// <summary>
		/// Uses a filter that always returns true, so the entry can always execute.
		/// </summary>
		public NetInfomanWindowServiceEntry(string name, string description, Action action)
			: this(name, description, () => true, action) {
		}

		public NetInfomanWindowServiceEntry(string name, string description, Func<bool> filter, Action action) {
			_Name = name.ToUpper();
			_Description = description;
			this.filter = filter;
			this.action = action;
		}

		public string Description {
			get { return _Description; }
		}

		public string Name {
			get { return _Name; }
		}

		public bool CanExecute() {
			return filter();
		}

		public void Execute() {
			action();
		}
	}
}
