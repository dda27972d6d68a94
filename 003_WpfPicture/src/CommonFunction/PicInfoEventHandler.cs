/*
 * Event argument carrying a single string, with a nested delegate type for handlers that receive
 * it.
 */
using System;

namespace WpfPicture.CommonFunction
{
    public class PicInfoEventHandler : EventArgs
    {
        public PicInfoEventHandler(string EventArg)
        {
            this.eventArg = EventArg;
        }
        public delegate void PicFormInfoEventHandler(object sender, PicInfoEventHandler e);

        private string eventArg;

        public string EventArg
        {
            get { return eventArg; }
            set { eventArg = value; }
        }
    }
}
