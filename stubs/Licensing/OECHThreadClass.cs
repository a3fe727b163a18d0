// Stand-in for the licence server object ObdelixOECHThread.OECHThreadClass.
// It ALWAYS refuses: not registered (Property3 false), not activated (Property4 false) and 0 trial
// days (Property7), whatever it is given. No key, setting, date, environment variable or switch
// changes that; nothing here reads any of them.
namespace ObdelixOECHThread
{
    public class OECHThreadClass
    {
        /// <summary>
        /// Opens the licence check for a product; the arguments change nothing.
        /// </summary>
        public void Method1(string productName, string checkName)
        {
        }

        /// <summary>
        /// Ends the licence check.
        /// </summary>
        public void Method3()
        {
        }

        /// <summary>
        /// Registered: always false.
        /// </summary>
        public bool Property3
        {
            get { return false; }
        }

        /// <summary>
        /// Activated: always false.
        /// </summary>
        public bool Property4
        {
            get { return false; }
        }

        /// <summary>
        /// Read by name; always empty.
        /// </summary>
        public string Property5
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Read by name; always empty.
        /// </summary>
        public string Property6
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Trial days left: always 0.
        /// </summary>
        public int Property7
        {
            get { return 0; }
        }
    }
}
