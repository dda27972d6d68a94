/*
 * Event data holding one mutable string, together with a handler delegate that receives the
 * sending UserControl and that data.
 */
using System;

namespace WpfPicture
{
    public class UserControlInfoEvent : EventArgs
    {
        private string eventArg = null;
        public UserControlInfoEvent(string EventArg)
        {
            eventArg = EventArg;
        }

        public string EventArg
        {
            set { eventArg = value; }
            get { return eventArg; }
        }

        public delegate void UserControlInfoHandler(System.Windows.Controls.UserControl sender, UserControlInfoEvent e);
    }
}
