namespace ObroVik.AddIns.Templates
{
    /// <summary>
    /// Options designer.
    /// </summary>
    internal class OptionsDesigner : System.Windows.Forms.Design.ControlDesigner
    {
        /// <summary>
        /// Initializes the designer with the specified component.
        /// </summary>
        /// <param name="component">
        /// The <see cref="T:System.ComponentModel.IComponent"></see> to associate the designer with.
        /// </param>
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            // The component must be an OptionsTemplate; any other type leaves myControl null and
            // the next line throws.
            OptionsTemplate myControl = component as OptionsTemplate;
            // Exposes the inner and bottom panels so controls can be dropped on them in the
            // designer.
            this.EnableDesignMode(myControl.InnerPanel, "Panel");
            this.EnableDesignMode(myControl.BottomPanel, "BPanel");
        }
    }
}
