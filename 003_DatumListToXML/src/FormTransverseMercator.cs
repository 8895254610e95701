/*
 * Builds the dialog by passing each control to FormUTM's static layout helpers, so the order of
 * the calls sets the row order on screen. After OK, the Out properties return the control contents
 * exactly as typed, with no parsing or range checks. The type code is fixed, unlike the other
 * values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DatumListToXML
{
    /// <summary>
    /// Asks for the fields of a new Transverse Mercator row of projpres. Angles are typed as the
    /// table holds them ("D M S H", e.g. "49 0 0 N"); the values are read back through the Out
    /// properties after OK.
    /// </summary>
    public class FormTransverseMercator : Form
    {
        TextBox textBoxCountry = new TextBox();
        TextBox textBoxState = new TextBox();
        TextBox textBoxName = new TextBox();
        ComboBox comboBoxUnit = new ComboBox();
        ComboBox comboBoxDatum = new ComboBox();
        TextBox textBoxLanguage = new TextBox();
        TextBox textBoxFalseEasting = new TextBox();
        TextBox textBoxFalseNorthing = new TextBox();
        TextBox textBoxOriginLat = new TextBox();
        TextBox textBoxCentralMeridian = new TextBox();
        TextBox textBoxScaling = new TextBox();
        CheckBox checkBoxEneg = new CheckBox();
        CheckBox checkBoxNneg = new CheckBox();

        /// <summary>
        /// The datum names are copied into the combo box once, so later changes to the list do not
        /// appear. The combo box still accepts typed text, so OutDatumName need not be one of the
        /// names.
        /// </summary>
        public FormTransverseMercator(List<string> datums)
        {
            Text = "Add Transverse Mercator";
            // AddField places each row from the current control count, at two controls per row;
            // after three fields (six controls), the next row goes at y = 12 + 28×3 = 96.
            FormUTM.AddField(this, "Country", textBoxCountry);
            FormUTM.AddField(this, "State", textBoxState);
            FormUTM.AddField(this, "Name", textBoxName);
            FormUTM.AddUnits(this, comboBoxUnit);
            comboBoxDatum.Items.AddRange(datums.ToArray());
            FormUTM.AddField(this, "Datum", comboBoxDatum);
            FormUTM.AddField(this, "Language", textBoxLanguage);
            FormUTM.AddField(this, "False Easting", textBoxFalseEasting);
            FormUTM.AddField(this, "False Northing", textBoxFalseNorthing);
            FormUTM.AddField(this, "Origin Latitude", textBoxOriginLat);
            FormUTM.AddField(this, "Central Meridian", textBoxCentralMeridian);
            // The scale factor starts as "1.0" and is returned as text, like the other numbers.
            textBoxScaling.Text = "1.0";
            FormUTM.AddField(this, "Scale Factor", textBoxScaling);
            FormUTM.AddField(this, "Eastings negative", checkBoxEneg);
            FormUTM.AddField(this, "Northings negative", checkBoxNneg);
            // This must come last, because it places the buttons and sizes the form from the
            // number of controls already added.
            FormUTM.AddOkCancel(this);
        }

        public string OutCountryName { get { return textBoxCountry.Text; } }
        public string OutStateName { get { return textBoxState.Text; } }
        public string OutName { get { return textBoxName.Text; } }
        /// <summary>
        /// A fixed type code that does not depend on any input.
        /// </summary>
        public string OutTypeName { get { return "TM"; } }
        public string OutUnitName { get { return comboBoxUnit.Text; } }
        public string OutDatumName { get { return comboBoxDatum.Text; } }
        public string OutLangName { get { return textBoxLanguage.Text; } }
        public string OutFalseEastingName { get { return textBoxFalseEasting.Text; } }
        public string OutFalseNorthingName { get { return textBoxFalseNorthing.Text; } }
        public string OutOriginLatName { get { return textBoxOriginLat.Text; } }
        public string OutCentralMeridianName { get { return textBoxCentralMeridian.Text; } }
        public string OutScalingName { get { return textBoxScaling.Text; } }
        /// <summary>
        /// The two sign options come back as booleans, not as text.
        /// </summary>
        public bool OutEneg { get { return checkBoxEneg.Checked; } }
        public bool OutNneg { get { return checkBoxNneg.Checked; } }
    }
}
