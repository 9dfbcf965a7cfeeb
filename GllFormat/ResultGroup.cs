/*
 * Holds a result group made of a label, two numeric values, a unit and a list of ResultSection.
 * The getters return the stored objects themselves, so callers that add to Sections change this
 * group. The setters accept any value without checks.
 */
using System.Collections.Generic;

namespace GllFormat
{
    public class ResultGroup
    {
        // Fields
        private string label = "";
        private double primaryValue = 0.0;
        private double secondaryValue = 0.0;
        private string unit = "";
        /// <summary>
        /// Starts as an empty list, so Sections is not null unless a caller sets it to null.
        /// </summary>
        private List<ResultSection> sections = new List<ResultSection>();
        // Propertys
        public string Label
        {
            get { return label; }
            set { label = value; }
        }
        public double PrimaryValue
        {
            get { return primaryValue; }
            set { primaryValue = value; }
        }
        public double SecondaryValue
        {
            get { return secondaryValue; }
            set { secondaryValue = value; }
        }
        public string Unit
        {
            get { return unit; }
            set { unit = value; }
        }
        public List<ResultSection> Sections
        {
            get { return sections; }
            set { sections = value; }
        }
    }
}
