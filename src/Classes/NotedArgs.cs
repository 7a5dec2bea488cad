namespace ZzalCollectShuttle.Classes
{
    using System;

    public delegate void NotedEventHandler(object sender, NotedArgs e);

    /// <summary>
    /// One note of a Worker (progress, errors), shown in the status bar and the log window.
    /// </summary>
    public class NotedArgs : EventArgs
    {
        public NotedArgs(string note)
        {
            this.Note = note;
        }

        public string Note { get; private set; }
    }
}
