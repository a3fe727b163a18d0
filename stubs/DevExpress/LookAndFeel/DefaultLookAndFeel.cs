// Replacement for DevExpress, written from this project's calls: DefaultLookAndFeel, the component
// whose LookAndFeel is the default look-and-feel of the thread that created it.
using System.ComponentModel;

namespace DevExpress.LookAndFeel
{
    public class DefaultLookAndFeel : Component
    {
        private readonly UserLookAndFeel lookAndFeel = UserLookAndFeel.Default;

        public DefaultLookAndFeel()
        {
        }

        public DefaultLookAndFeel(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>UserLookAndFeel.Default of the creating thread: setting SkinName here sets it there.</summary>
        public UserLookAndFeel LookAndFeel
        {
            get { return lookAndFeel; }
        }
    }
}
