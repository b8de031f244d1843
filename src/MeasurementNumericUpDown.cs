using System;
using System.Windows.Forms;

namespace SAS
{
    /// <summary>
    /// A NumericUpDown that shows a length in the unit set: millimetres for CM, inches for INCH.
    /// Measure is always in millimetres, whatever unit is shown.
    /// </summary>
    public class MeasurementNumericUpDown : NumericUpDown
    {
        protected MeasurementUnitEnum measurementUnit = MeasurementUnitEnum.CM;

        /// <summary>
        /// Changing the unit keeps the measure and shows it in the new unit, with one decimal for
        /// millimetres and two for inches, as the ribbon's spinners do.
        /// </summary>
        public MeasurementUnitEnum MeasurementUnit
        {
            get { return measurementUnit; }
            set
            {
                float measure = Measure;
                measurementUnit = value;
                DecimalPlaces = (value == MeasurementUnitEnum.CM) ? 1 : 2;
                Increment = (value == MeasurementUnitEnum.CM) ? 0.1M : 0.01M;
                Measure = measure;
            }
        }

        /// <summary>
        /// The shown value in millimetres. A measure outside the range is set to the nearest
        /// bound.
        /// </summary>
        public float Measure
        {
            get
            {
                return (measurementUnit == MeasurementUnitEnum.CM) ? (float)Value : Util.InchToMM((float)Value);
            }
            set
            {
                decimal shown = (decimal)((measurementUnit == MeasurementUnitEnum.CM) ? value : Util.MMToInch(value));
                Value = Math.Max(Minimum, Math.Min(Maximum, Math.Round(shown, DecimalPlaces)));
            }
        }
    }
}
