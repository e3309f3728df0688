/*
 * A modal dialog where the user chooses either fixed periods or a list of defined boundary dates,
 * with both kept inside a min–max range. In fixed mode the user picks a start date and a period
 * length from a combo box; in defined mode the user picks a set of boundary dates. The caller sets
 * IsFixed, StartTime, Period, Periods or StrPeriods before showing the dialog, and the Load
 * handler pushes those values into the controls. Defined periods are held as a sorted list of
 * boundary dates in m_periods, and _ResetDefinedPeriod rebuilds the list box text from that list.
 * OK closes the dialog with DialogResult.OK only after _Validate passes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    public partial class EditPeriodForm : Form
    {
        /// <summary>
        /// min and max bound both the fixed start date and the defined boundaries. The add and
        /// remove links stay disabled until defined mode is chosen.
        /// </summary>
        public EditPeriodForm(DateTime min, DateTime max)
        {
            InitializeComponent();
            m_minTime = min;
            m_maxTime = max;
            m_lastAdded = min;
            _lblAdd.Enabled = false;
            _lbRemove.Enabled = false;
        }

        public bool IsFixed
        {
            get { return m_isFixed; }
            set
            {
                m_isFixed = value;
                // Changing Checked raises the CheckedChanged handlers, which also set m_isFixed
                // and switch which controls are enabled.
                if (m_isFixed)
                {
                    _rdbFixed.Checked = true;
                    _rdbDefined.Checked = false;
                }
                else
                {
                    _rdbFixed.Checked = false;
                    _rdbDefined.Checked = true;
                }
            }
        }

        public DateTime StartTime
        {
            get { return m_startTime; }
            set { m_startTime = value; }
        }

        public int Period
        {
            get { return m_period; }
            set { m_period = value; }
        }

        public List<DateTime> Periods
        {
            get { return m_periods; }
            set { m_periods = value; }
        }

        public List<string> StrPeriods
        {
            get { return m_strPeriods; }
            set 
            {
                // List.Equals compares references, so assigning the same list instance does
                // nothing. A different list replaces the list box contents.
                if (!m_strPeriods.Equals(value))
                {
                    m_strPeriods = value;
                    _lsbPeriods.Items.Clear();
                    _lsbPeriods.Items.AddRange(m_strPeriods.ToArray());
                }
            }
        }

        private void _RdbFixed_CheckedChanged(object sender, EventArgs e)
        {
            m_isFixed = true;
            // This handler runs both when the button becomes checked and when it becomes
            // unchecked. Only the checked case changes which controls are enabled.
            if (_rdbFixed.Checked)
            {
                _dtpStartTime.Enabled = true;
                _cbxPeriod.Enabled = true;
                _rdbDefined.Checked = false;
                _lsbPeriods.Enabled = false;
            }
        }

        private void _RdbDefined_CheckedChanged(object sender, EventArgs e)
        {
            m_isFixed = false;
            if (_rdbDefined.Checked)
            {
                _rdbFixed.Checked = false;
                _dtpStartTime.Enabled = false;
                _cbxPeriod.Enabled = false;
                _rdbDefined.Checked = true;
                _lsbPeriods.Enabled = true;
                _lblAdd.Enabled = true;
                _lbRemove.Enabled = true;
                // With no text yet, the list is seeded with one row spanning the whole min–max
                // range.
                if (m_strPeriods.Count == 0)
                {
                    m_strPeriods.Add(
                        string.Format("{0}  -  {1}", m_minTime.ToShortDateString(), m_maxTime.ToShortDateString()));
                    _lsbPeriods.Items.AddRange(m_strPeriods.ToArray());
                }
            }
            else
            {
                _lblAdd.Enabled = false;
                _lbRemove.Enabled = false;
            }
        }

        private void _DtpStartTime_ValueChanged(object sender, EventArgs e)
        {
            // An out-of-range date shows a message and resets the picker to m_minTime. That
            // assignment raises ValueChanged again, and the new value passes the check, so
            // m_startTime becomes m_minTime.
            if (_ValidatePeriod(_dtpStartTime.Value))
            {
                m_startTime = _dtpStartTime.Value;
            }
            else
            {
                _dtpStartTime.Value = m_minTime;
            }
        }
        private void _CbxPeriod_SelectedValueChanged(object sender, EventArgs e)
        {
            // The selected string item is converted to a number, so "5" gives 5. With no
            // selection, Convert.ToInt32(null) returns 0, which _Validate treats as no period
            // chosen.
            m_period = Convert.ToInt32(_cbxPeriod.SelectedItem);
        }

        private bool _ValidatePeriod(DateTime dt)
        {
            bool isValid = true;
            if (m_isFixed)
            {
                // The date is rejected when the comparison is negative against m_minTime or
                // positive against m_maxTime. The check only runs in fixed mode.
                if (RCCalculate.CompareTimesByYearMonthDay(dt, m_minTime) < 0 || RCCalculate.CompareTimesByYearMonthDay(dt, m_maxTime) > 0)
                {
                    isValid = false;
                    MessageBox.Show(string.Format(
                        "The start time should between {0} and {1}", m_minTime.ToShortDateString(),
                        m_maxTime.ToShortDateString()));
                }
            }
            return isValid;
        }

        private void _BtnOK_Click(object sender, EventArgs e)
        {
            if (_Validate())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private bool _Validate()
        {
            bool isValid = true;
            if (_rdbFixed.Checked)
            {
                if (m_period == 0)
                {
                    isValid = false;
                    MessageBox.Show("Please select a period");
                }
            }
            else if (_rdbDefined.Checked)
            {
                // An empty boundary list is filled with min and max, so the caller gets one period
                // covering the full range. Defined mode never fails validation.
                if (Periods.Count == 0)
                {
                    Periods.Add(m_minTime);
                    Periods.Add(m_maxTime);
                }
            }

            return isValid;
        }

        private void _EditPeriodForm_Load(object sender, EventArgs e)
        {
            // Checking a radio button here fires its handler, which sets control enabling.
            _dtpStartTime.Value = m_startTime;
            if (m_isFixed)
            {
                _rdbFixed.Checked = true;
                if (m_period != 0)
                {
                    // SelectedItem only takes effect when the text matches one of the items 1, 2,
                    // 3, 5 or 10. The selection raises SelectedValueChanged, which sets m_period
                    // again.
                    _cbxPeriod.SelectedItem = m_period.ToString();
                    _dtpStartTime.Value = m_startTime;
                }
            }
            else
            {
                _rdbDefined.Checked = true;
                _lsbPeriods.Items.Clear();
                if (m_strPeriods != null && m_strPeriods.Count > 0)
                {
                    _lsbPeriods.Items.AddRange(m_strPeriods.ToArray());
                }
            }
        }

        private void _ResetDefinedPeriod()
        {
            m_strPeriods.Clear();
            // Adjacent boundaries form the rows, so n dates give n-1 rows. For example, [A, B, C]
            // gives "A - B" and "B - C". List box row i spans m_periods[i] to m_periods[i+1].
            for (int i = 0; i < m_periods.Count - 1; i++)
            {
                m_strPeriods.Add(String.Format("{0} - {1}", m_periods[i].ToShortDateString(),
                                               m_periods[i + 1].ToShortDateString()));
            }
            _lsbPeriods.Items.Clear();
            _lsbPeriods.Items.AddRange(m_strPeriods.ToArray());
        }

        private void _LblAdd_Click(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Seeding with min and max lets the first added date split the full range in two.
            if (m_periods.Count == 0)
            {
                m_periods.Add(m_minTime);
                m_periods.Add(m_maxTime);
            }

            AddPeriodForm form = new AddPeriodForm(m_minTime, m_maxTime);
            if (form.ShowDialog() == DialogResult.OK)
            {
                bool existe = false;
                foreach (DateTime t in m_periods)
                {
                    // Dates are compared as short-date strings, so a date on the same day as an
                    // existing boundary is ignored even when its time differs.
                    if (t.ToShortDateString().Equals(form.Period.ToShortDateString()))
                    {
                        existe = true;
                        break;
                    }
                }
                if (!existe)
                {
                    m_periods.Add(form.Period);
                    // Sorting keeps the boundaries in order so that adjacent pairs form periods.
                    m_periods.Sort();
                    m_strPeriods.Clear();
                    _ResetDefinedPeriod();
                }
            }

            if (m_strPeriods.Count > 1)
            {
                _lbRemove.Enabled = true;
            }

        }

        private void _LbRemove_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (_lsbPeriods.SelectedIndex != -1)
            {
                // Selecting row i removes boundary i, which merges that row into the one before
                // it. Row 0 is skipped because its start is the min boundary. For example, [min,
                // A, max] with row 1 selected leaves "min - max".
                if (_lsbPeriods.SelectedIndex == 0)
                {
                    return;
                }
                // At least three boundaries are needed so that one period remains after the
                // removal.
                if (m_periods.Count >= 3)
                {
                    m_periods.RemoveAt(_lsbPeriods.SelectedIndex);
                    _ResetDefinedPeriod();
                }
            }

            if (m_strPeriods.Count <= 1)
            {
                _lbRemove.Enabled = false;
            }
        }

    }
}
