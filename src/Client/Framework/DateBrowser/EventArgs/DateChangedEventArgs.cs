/*
 * Carries the day range picked in the date browser to handlers of its DateChanged event.
 */
using PELDEBEX.Client.Config;

namespace PELDEBEX.Client.Framework.DateBrowser.EventArgs
{
    public class DateChangedEventArgs : System.EventArgs
    {
        public DateChangedEventArgs(DateRange value)
        {
            Value = value;
        }

        public DateRange Value { get; private set; }
    }
}
