namespace EASE.GUI.Graphs
{
    using System.Drawing;

    /// <summary>Settings for a graph with a single curve.</summary>
    public class SimpleGraphSettings : GraphSettingsBase
    {
        /// <summary>C'Tor for default 1-axis graph.</summary>
        public SimpleGraphSettings()
        {
            // The Curve property reads Curves[0], so every constructor must add exactly this first
            // curve before Curve is used.
            this.Curves.Add(new CurveProperties(Color.DarkRed));
        }

        /// <summary>C'Tor for user-defined 2-axis graph</summary>
        /// <param name="cAxisX">The new AxisX property.</param>
        /// <param name="cAxisY">The new AxisY property.</param>
        public SimpleGraphSettings(AxisSettings cAxisX, AxisSettings cAxisY)
            : base(cAxisX, cAxisY)
        {
            this.Curves.Add(new CurveProperties(Color.DarkRed));
        }

        /// <summary>Copy graph settings to target object</summary>
        /// <param name="cSimpleGraphSettings">target object</param>
        public void CopyDeepTo(SimpleGraphSettings cSimpleGraphSettings)
        {
            base.CopyDeepTo(cSimpleGraphSettings);
        }

        /// <summary>Deep copy of this object</summary>
        /// <returns>New deeply copied object</returns>
        public SimpleGraphSettings CopyDeep()
        {
            // The copy starts from the default constructor, so it already holds one curve before
            // the base class copies into it.
            var cCopy = new SimpleGraphSettings();
            this.CopyDeepTo(cCopy);
            return cCopy;
        }

        /// <summary>Access to function with single-curve name</summary>
        public CurveProperties Curve
        {
            // Throws if Curves has been emptied; the setter replaces the first curve and never
            // adds one.
            set => this.Curves[0] = value;
            get => this.Curves[0];
        }
    } // end class
}
