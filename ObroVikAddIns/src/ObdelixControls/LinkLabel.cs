using System.ComponentModel;
using System.Windows.Forms;

namespace ObroVik.AddIns.ObdelixControls
{
    /// <summary>
    /// What a link leads to. External: a place outside the label (an editor, a page); the link is
    /// underlined while the pointer is on it.
    /// </summary>
    public enum LinkLabelType
    {
        External
    }

    public class LinkLabel : System.Windows.Forms.LinkLabel
    {
        private LinkLabelType linkLabelType = LinkLabelType.External;

        public LinkLabel()
        {
            this.LinkBehavior = LinkBehavior.HoverUnderline;
        }

        [DefaultValue(LinkLabelType.External)]
        public LinkLabelType LinkLabelType
        {
            get { return this.linkLabelType; }
            set { this.linkLabelType = value; }
        }
    }
}
