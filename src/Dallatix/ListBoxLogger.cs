using System;
using System.Windows.Forms;

namespace Dallatix
{
    /// <summary>
    /// Writes a log into a ListBox, one item per line, from any thread
    /// </summary>
    internal class ListBoxLogger
    {
        ListBox Box;
        bool LineOpen;

        public ListBoxLogger(ListBox Box)
        {
            this.Box = Box;
        }

        public void Write(string Text)
        {
            AddText(Text, false);
        }

        public void WriteLine(string Text)
        {
            AddText(Text, true);
        }

        public void NewLine()
        {
            AddText("", true);
        }

        /// <summary>
        /// Adds Text to the open line, or as a new line, on the ListBox's own thread.
        /// </summary>
        /// <returns>index of the line, -1 once the ListBox is gone</returns>
        private int AddText(string Text, bool EndLine)
        {
            IntAction action = delegate
            {
                int Index;
                if (LineOpen)
                {
                    Index = Box.Items.Count - 1;
                    Box.Items[Index] = Box.Items[Index] + Text;
                }
                else Index = Box.Items.Add(Text);
                LineOpen = !EndLine;
                Box.TopIndex = Index;
                return Index;
            };
            if (!Box.InvokeRequired) return action();
            try
            {
                IAsyncResult Result = Box.BeginInvoke(action);
                // A closed window runs no more actions, so the wait ends with it.
                while (!Result.AsyncWaitHandle.WaitOne(100))
                {
                    if (Box.IsDisposed) return -1;
                }
                return (int)Box.EndInvoke(Result);
            }
            catch (InvalidOperationException) { return -1; }
        }
    }
}
