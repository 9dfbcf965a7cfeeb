// Stand-in for the third-party spreadsheet control FarPoint.Win.Spread (FpSpread and its sheets),
// which no package registry serves. Only the members that ClusterSetupEditorControl,
// SpectrumTableForm and SignalChart's SpreadFiller call are here: a sheet keeps its cell texts,
// headers and column widths and reports every data change through Models.Data.Changed; the
// control shows the first sheet in a DataGridView and writes the user's edits back into it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FarPoint.Win.Spread.CellType
{
	/// <summary>
	/// Empty in this stub, whose cells always hold plain text; FarPoint's TextCellType carries
	/// editor settings such as multiline and maximum length.
	/// </summary>
	public class TextCellType
	{
	}
}

namespace FarPoint.Win.Spread.Model
{
	public enum ReferenceStyle
	{
		A1,
		R1C1
	}

	public class SheetDataModelEventArgs : EventArgs
	{
		public SheetDataModelEventArgs(int nRow, int nColumn)
		{
			Row = nRow;
			Column = nColumn;
		}

		public int Row { get; private set; }
		public int Column { get; private set; }
	}

	public delegate void SheetDataModelEventHandler(object sender, SheetDataModelEventArgs e);

	public class DefaultSheetDataModel
	{
		public event SheetDataModelEventHandler Changed;

		internal void OnChanged(int nRow, int nColumn)
		{
			if (Changed != null)
				Changed(this, new SheetDataModelEventArgs(nRow, nColumn));
		}
	}

	public class SheetModels
	{
		private DefaultSheetDataModel m_cData = new DefaultSheetDataModel();

		public DefaultSheetDataModel Data
		{
			get { return m_cData; }
		}
	}
}

namespace FarPoint.Win.Spread
{
	public class TipAppearance
	{
		public Color BackColor { get; set; }
		public Font Font { get; set; }
		public Color ForeColor { get; set; }
	}

	public class CellClickEventArgs : EventArgs
	{
		public CellClickEventArgs(int nRow, int nColumn, bool bRowHeader, bool bColumnHeader, MouseButtons eButton)
		{
			Row = nRow;
			Column = nColumn;
			RowHeader = bRowHeader;
			ColumnHeader = bColumnHeader;
			Button = eButton;
		}

		public int Row { get; private set; }
		public int Column { get; private set; }
		public bool RowHeader { get; private set; }
		public bool ColumnHeader { get; private set; }
		public MouseButtons Button { get; private set; }
		public bool Cancel { get; set; }
	}

	public delegate void CellClickEventHandler(object sender, CellClickEventArgs e);

	/// <summary>
	/// A block of cells from (nRow1, nColumn1) to (nRow2, nColumn2) of one text table; reading
	/// Text gives the first cell's text, writing it sets every cell of the block.
	/// </summary>
	public class Cell
	{
		private CellTable m_cTable;
		private int m_nRow1, m_nColumn1, m_nRow2, m_nColumn2;

		internal Cell(CellTable cTable, int nRow1, int nColumn1, int nRow2, int nColumn2)
		{
			m_cTable = cTable;
			m_nRow1 = nRow1;
			m_nColumn1 = nColumn1;
			m_nRow2 = nRow2;
			m_nColumn2 = nColumn2;
		}

		public string Text
		{
			get { return m_cTable.GetText(m_nRow1, m_nColumn1); }
			set
			{
				for (int r = m_nRow1; r <= m_nRow2; r++)
					for (int c = m_nColumn1; c <= m_nColumn2; c++)
						m_cTable.SetText(r, c, value);
			}
		}

		// every cell of this stand-in holds text
		public FarPoint.Win.Spread.CellType.TextCellType CellType { get; set; }
	}

	/// <summary>
	/// Texts by row and column; a table that is not the data area reports no changes.
	/// </summary>
	public class CellTable
	{
		private Dictionary<long, string> m_cTexts = new Dictionary<long, string>();
		private Action<int, int> m_cOnChanged;

		internal CellTable(Action<int, int> cOnChanged)
		{
			m_cOnChanged = cOnChanged;
		}

		public Cell this[int nRow, int nColumn]
		{
			get { return new Cell(this, nRow, nColumn, nRow, nColumn); }
		}

		public Cell this[int nRow1, int nColumn1, int nRow2, int nColumn2]
		{
			get { return new Cell(this, nRow1, nColumn1, nRow2, nColumn2); }
		}

		internal string GetText(int nRow, int nColumn)
		{
			string sText;
			return m_cTexts.TryGetValue(((long)nRow << 32) + nColumn, out sText) ? sText : "";
		}

		internal void SetText(int nRow, int nColumn, string sText)
		{
			if (GetText(nRow, nColumn) == (sText ?? ""))
				return;
			m_cTexts[((long)nRow << 32) + nColumn] = sText ?? "";
			if (m_cOnChanged != null)
				m_cOnChanged(nRow, nColumn);
		}

		internal void Clear()
		{
			m_cTexts.Clear();
		}
	}

	public class Column
	{
		public float Width { get; set; } = 60f;
	}

	public class ColumnList
	{
		private List<Column> m_lColumns = new List<Column>();

		public Column this[int nIndex]
		{
			get
			{
				while (m_lColumns.Count <= nIndex)
					m_lColumns.Add(new Column());
				return m_lColumns[nIndex];
			}
		}
	}

	public class SheetHeader
	{
		private CellTable m_cCells;
		private ColumnList m_cColumns = new ColumnList();

		internal SheetHeader(Action<int, int> cOnChanged)
		{
			m_cCells = new CellTable(cOnChanged);
		}

		public CellTable Cells
		{
			get { return m_cCells; }
		}

		public ColumnList Columns
		{
			get { return m_cColumns; }
		}
	}

	public class SheetView : Component, ISupportInitialize
	{
		private int m_nRowCount;
		private int m_nColumnCount;
		private CellTable m_cCells;
		private SheetHeader m_cColumnHeader;
		private SheetHeader m_cRowHeader;
		private ColumnList m_cColumns = new ColumnList();
		private Model.SheetModels m_cModels = new Model.SheetModels();

		// raised for every change of size, text or header, so the showing control can refresh
		internal event EventHandler LayoutChanged;

		public SheetView()
		{
			m_cCells = new CellTable(OnDataChanged);
			m_cColumnHeader = new SheetHeader(OnHeaderChanged);
			m_cRowHeader = new SheetHeader(OnHeaderChanged);
			Reset();
		}

		public void BeginInit() { }
		public void EndInit() { }

		public void Reset()
		{
			m_cCells.Clear();
			m_cColumnHeader.Cells.Clear();
			m_cRowHeader.Cells.Clear();
			m_nRowCount = 0;
			m_nColumnCount = 0;
			ActiveRowIndex = 0;
			ActiveColumnIndex = 0;
			OnHeaderChanged(-1, -1);
		}

		public string SheetName { get; set; } = "";
		/// <summary>
		/// This is stored but has no effect in this stub, which has no formulas. In FarPoint it
		/// decides whether formulas use A1 or R1C1 references.
		/// </summary>
		public Model.ReferenceStyle ReferenceStyle { get; set; }
		public bool AutoUpdateNotes { get; set; }
		public int ActiveRowIndex { get; private set; }
		public int ActiveColumnIndex { get; private set; }

		public int RowCount
		{
			get { return m_nRowCount; }
			set { m_nRowCount = System.Math.Max(0, value); OnHeaderChanged(-1, -1); }
		}

		public int ColumnCount
		{
			get { return m_nColumnCount; }
			set { m_nColumnCount = System.Math.Max(0, value); OnHeaderChanged(-1, -1); }
		}

		public CellTable Cells
		{
			get { return m_cCells; }
		}

		public SheetHeader ColumnHeader
		{
			get { return m_cColumnHeader; }
		}

		public SheetHeader RowHeader
		{
			get { return m_cRowHeader; }
		}

		public ColumnList Columns
		{
			get { return m_cColumns; }
		}

		public Model.SheetModels Models
		{
			get { return m_cModels; }
		}

		public void SetText(int nRow, int nColumn, string sText)
		{
			m_cCells.SetText(nRow, nColumn, sText);
		}

		/// <summary>
		/// bClearSelection is ignored here because this stub keeps no selection, whereas FarPoint
		/// clears the selected ranges when it is true. The active cell is only recorded, and the
		/// grid's current cell is not moved.
		/// </summary>
		public void SetActiveCell(int nRow, int nColumn, bool bClearSelection)
		{
			ActiveRowIndex = nRow;
			ActiveColumnIndex = nColumn;
		}

		/// <summary>
		/// Width in pixels that shows the column's header and all its texts in the default font.
		/// </summary>
		public float GetPreferredColumnWidth(int nColumn, bool bIgnoreHeaders)
		{
			int nWidth = bIgnoreHeaders ? 0 : TextRenderer.MeasureText(m_cColumnHeader.Cells.GetText(0, nColumn), Control.DefaultFont).Width;
			for (int r = 0; r < m_nRowCount; r++)
				nWidth = System.Math.Max(nWidth, TextRenderer.MeasureText(m_cCells.GetText(r, nColumn), Control.DefaultFont).Width);
			return nWidth;
		}

		private void OnDataChanged(int nRow, int nColumn)
		{
			OnHeaderChanged(nRow, nColumn);
			m_cModels.Data.OnChanged(nRow, nColumn);
		}

		private void OnHeaderChanged(int nRow, int nColumn)
		{
			if (LayoutChanged != null)
				LayoutChanged(this, EventArgs.Empty);
		}
	}

	public class SheetViewCollection : List<SheetView>
	{
		private FpSpread m_cOwner;

		internal SheetViewCollection(FpSpread cOwner)
		{
			m_cOwner = cOwner;
		}

		/// <summary>
		/// Only the first sheet ever added is shown and tracked. FarPoint's control shows its
		/// active sheet and lets the user switch sheets by tabs, which this stub lacks.
		/// </summary>
		public new void AddRange(IEnumerable<SheetView> cSheets)
		{
			base.AddRange(cSheets);
			m_cOwner.AttachSheet();
		}
	}

	/// <summary>
	/// Shows the first sheet. A click raises CellClick (Cancel keeps the cell from editing), an
	/// edit start raises EditModeOn, and an edited text goes through SheetView.SetText.
	/// </summary>
	public class FpSpread : Control, ISupportInitialize
	{
		private DataGridView m_pGrid = new DataGridView();
		private SheetViewCollection m_cSheets;
		private SheetView m_cSheet;
		private bool m_bFilling;
		private bool m_bEditMode;
		private bool m_bClickCancelled;

		public event CellClickEventHandler CellClick;
		public event EventHandler EditModeOn;

		public FpSpread()
		{
			m_cSheets = new SheetViewCollection(this);
			m_pGrid.Dock = DockStyle.Fill;
			m_pGrid.AllowUserToAddRows = false;
			m_pGrid.AllowUserToDeleteRows = false;
			m_pGrid.AllowUserToResizeRows = false;
			m_pGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			m_pGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			m_pGrid.CellMouseDown += Grid_CellMouseDown;
			m_pGrid.CellBeginEdit += Grid_CellBeginEdit;
			m_pGrid.CellValueChanged += Grid_CellValueChanged;
			m_pGrid.CurrentCellChanged += Grid_CurrentCellChanged;
			Controls.Add(m_pGrid);
		}

		public void BeginInit() { }
		public void EndInit() { }

		public string About { get; set; } = "";
		public bool EditModeReplace { get; set; }
		public TipAppearance TextTipAppearance { get; set; }

		public SheetViewCollection Sheets
		{
			get { return m_cSheets; }
		}

		/// <summary>
		/// Setting this to true only records the flag and starts no editor, whereas FarPoint's
		/// EditMode = true puts the active cell into edit mode. Setting it to false cancels a
		/// running grid edit.
		/// </summary>
		public bool EditMode
		{
			get { return m_bEditMode; }
			set
			{
				m_bEditMode = value;
				if (!value && m_pGrid.IsCurrentCellInEditMode)
					m_pGrid.CancelEdit();
			}
		}

		internal void AttachSheet()
		{
			if (m_cSheet != null || m_cSheets.Count == 0)
				return;
			m_cSheet = m_cSheets[0];
			m_cSheet.LayoutChanged += (s, e) => FillGrid();
			FillGrid();
		}

		private void FillGrid()
		{
			if (m_bFilling)
				return;
			m_bFilling = true;
			if (m_pGrid.ColumnCount != m_cSheet.ColumnCount)
				m_pGrid.ColumnCount = m_cSheet.ColumnCount;
			if (m_pGrid.RowCount != m_cSheet.RowCount)
				m_pGrid.RowCount = m_cSheet.RowCount;
			m_pGrid.RowHeadersWidth = System.Math.Max(4, (int)m_cSheet.RowHeader.Columns[0].Width);
			for (int c = 0; c < m_cSheet.ColumnCount; c++)
			{
				m_pGrid.Columns[c].SortMode = DataGridViewColumnSortMode.NotSortable;
				m_pGrid.Columns[c].HeaderText = m_cSheet.ColumnHeader.Cells[0, c].Text;
				m_pGrid.Columns[c].Width = System.Math.Max(4, (int)m_cSheet.Columns[c].Width);
			}
			for (int r = 0; r < m_cSheet.RowCount; r++)
			{
				m_pGrid.Rows[r].HeaderCell.Value = m_cSheet.RowHeader.Cells[r, 0].Text;
				for (int c = 0; c < m_cSheet.ColumnCount; c++)
					m_pGrid[c, r].Value = m_cSheet.Cells[r, c].Text;
			}
			m_bFilling = false;
		}

		private void Grid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			m_bClickCancelled = false;
			if (CellClick == null || m_cSheet == null)
				return;
			CellClickEventArgs cArgs = new CellClickEventArgs(e.RowIndex, e.ColumnIndex, e.ColumnIndex < 0, e.RowIndex < 0, e.Button);
			CellClick(this, cArgs);
			m_bClickCancelled = cArgs.Cancel;
		}

		private void Grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			m_bEditMode = true;
			if (EditModeOn != null)
				EditModeOn(this, EventArgs.Empty);
			if (!m_bEditMode || m_bClickCancelled)
				e.Cancel = true;
			m_bClickCancelled = false;
		}

		private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			m_bEditMode = false;
			if (m_bFilling || e.RowIndex < 0 || e.ColumnIndex < 0)
				return;
			object cValue = m_pGrid[e.ColumnIndex, e.RowIndex].Value;
			m_cSheet.SetText(e.RowIndex, e.ColumnIndex, cValue == null ? "" : cValue.ToString());
		}

		private void Grid_CurrentCellChanged(object sender, EventArgs e)
		{
			if (m_cSheet != null && m_pGrid.CurrentCell != null)
				m_cSheet.SetActiveCell(m_pGrid.CurrentCell.RowIndex, m_pGrid.CurrentCell.ColumnIndex, false);
		}
	}
}
