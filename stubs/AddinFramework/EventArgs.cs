// Stands in for the add-in framework (ObroVik.MSO): the event argument classes.
namespace ObroVik.MSO
{
    public class OBDELIXCancelEventArgs : System.EventArgs
    {
        public OBDELIXCancelEventArgs(bool cancel)
        {
            this.Cancel = cancel;
        }

        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Cancel goes back to the application's ItemSend: true stops the send.
    /// </summary>
    public class OBDELIXOlItemSendEventArgs : System.EventArgs
    {
        public OBDELIXOlItemSendEventArgs(object item, bool cancel)
        {
            this.Item = item;
            this.Cancel = cancel;
        }

        public object Item { get; private set; }

        public bool Cancel { get; set; }
    }

    public class OBDELIXSendMessageEventArgs : System.EventArgs
    {
        public OBDELIXSendMessageEventArgs(int message)
        {
            this.Message = message;
        }

        public int Message { get; private set; }
    }

    /// <summary>
    /// Handled set to true by an OnError handler stops the exception; otherwise it is rethrown.
    /// </summary>
    public class OBDELIXErrorEventArgs : System.EventArgs
    {
        public OBDELIXErrorEventArgs(System.Exception error)
        {
            this.OBDELIXError = error;
        }

        public System.Exception OBDELIXError { get; private set; }

        public bool Handled { get; set; }
    }
}
