/*
 * Describes one menu entry for binding: a header plus either a command with its parameter type, a
 * list of sub-items, or neither.
 */
using System.Windows.Input;
using Reactive.Bindings;

namespace Cydevex.RealNarrators.ViewModels
{
	internal class MenuItemSource
	{
		/// <summary>
		/// Enable starts true whichever constructor runs; the header-only and submenu constructors
		/// leave CommandParameterType at the enum's zero value.
		/// </summary>
		public bool Enable { get; set; } = true;

		public MenuItemSource(string header)
		{
			this.Header = header;
			this.Command = null;
			this.SubItems = null;
		}

		public MenuItemSource(string header, ICommand command, CommandParameterType commandParameterType = CommandParameterType.None)
		{
			this.Header = header;
			this.Command = command;
			this.CommandParameterType = commandParameterType;
			this.SubItems = null;
		}

		public MenuItemSource(string header, ReactiveCollection<MenuItemSource> subItems)
		{
			this.Header = header;
			this.Command = null;
			this.SubItems = subItems;
		}

		public string Header { get; }
		public ICommand Command { get; }
		public CommandParameterType CommandParameterType { get; }
		public ReactiveCollection<MenuItemSource> SubItems { get; }
	}
}
