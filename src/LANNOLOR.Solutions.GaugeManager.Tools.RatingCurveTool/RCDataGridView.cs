/*
 * Grid control for rating-curve data, bound to a DataTable with a date column and raw and approved
 * H and Q columns. Only the container constructor builds and binds that table; the parameterless
 * one creates just the component container.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    public class RCDataGridView : DataGridView
    {
        #region Variables

        private const string _date = "Date";
        private const string _hRaw = "H (raw)";
        private const string _qRaw = "Q (raw)";
        private const string _hApproved = "H (approved)";
        private const string _qApproved = "Q (approved)";

        /// <summary>
        /// Backing table that _InitializeData binds as the grid's DataSource.
        /// </summary>
        DataTable _dt = new DataTable();

        private System.ComponentModel.IContainer components = null;

        #endregion // Variables

        #region Construction

        public RCDataGridView()
            : base()
        {
            InitializeComponent();
        }

        public RCDataGridView(IContainer container)
            : base()
        {
            // Registering with the container lets the container dispose this grid along with its
            // other components.
            container.Add(this);
            InitializeComponent();
            _InitializeData();
        }

        #endregion // Construction

        #region Private Methods
        private void _InitializeData()
        {
            _dt.Columns.Add(new DataColumn(_date, typeof(DateTime)));
            _dt.Columns.Add(new DataColumn(_hRaw, typeof(Double)));
            _dt.Columns.Add(new DataColumn(_qRaw, typeof(Double)));
            _dt.Columns.Add(new DataColumn(_hApproved, typeof(Double)));
            _dt.Columns.Add(new DataColumn(_qApproved, typeof(Double)));
            // Binding happens after all five columns exist, so the grid can build its columns from
            // the table's schema.
            this.DataSource = _dt;
        }

        #endregion // Private Methods

        #region Override Methods

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only on explicit disposal, not during
            // finalization, and then lets the base grid release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion // Override Methods

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
