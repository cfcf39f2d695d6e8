/*
 * Extends DatePicker so Enter moves focus to the next element, while Tab toggles the calendar
 * popup instead of leaving the control. The first calendar close after a Tab then moves focus on.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace System.Windows.Control
{
	public class DatePickerControl : DatePicker
	{
		/// <summary>
		/// Set by Tab and cleared by the next CalendarClosed, so only that close moves focus.
		/// </summary>
		private bool _tabInvoked;

		public DatePickerControl()
		{
			_tabInvoked = false;
			PreviewKeyDown += DatePickerPreviewKeyDown;
			CalendarClosed += DatePickerCalendarClosed;
			IsTabStop = true;
		}

		private void DatePickerPreviewKeyDown(object sender, KeyEventArgs e)
		{
			var datePicker = sender as DatePicker;

			if (datePicker == null || e.Key == Key.Enter || e.Key == Key.Return)
			{
				var keyboardFocus = Keyboard.FocusedElement as UIElement;

				if (keyboardFocus == null)
				{
					return;
				}

				keyboardFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
				return;
			}

			if (datePicker == null || e.Key != Key.Tab)
			{
				return;
			}

			_tabInvoked = true;
			datePicker.IsDropDownOpen = !datePicker.IsDropDownOpen;
			e.Handled = true;
		}

		private void DatePickerCalendarClosed(object sender, RoutedEventArgs e)
		{
			if (!_tabInvoked)
			{
				return;
			}

			_tabInvoked = false;

			var keyboardFocus = Keyboard.FocusedElement as UIElement;

			if (keyboardFocus == null)
			{
				return;
			}

			keyboardFocus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
		}
	}
}
