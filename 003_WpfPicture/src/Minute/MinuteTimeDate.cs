/*
 * Pairs a day number with a date-time string, as used for break bounds.
 */
namespace WpfPicture.Minute
{
    public class MinuteTimeDate
    {
        public int DayNum { get; set; }
        public string DateValue { get; set; }
    }
}
