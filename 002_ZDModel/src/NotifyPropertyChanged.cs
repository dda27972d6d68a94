using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZDModel
{
    /// <summary>
    /// Declared for .NET Framework 4.0, which has no such attribute of its own. The compiler fills in
    /// the caller's name only for the framework's attribute, so NotifyPropertyChanged names that one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    public sealed class CallerMemberNameAttribute : Attribute
    {
        public CallerMemberNameAttribute()
        {
        }
    }
    /// <summary>
    /// Base for every view model in this namespace, so that WPF bindings see property changes.
    /// </summary>
    public class AbstractBaseInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string info = "")
        {
            // With no subscribers, raising the event is simply skipped.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
