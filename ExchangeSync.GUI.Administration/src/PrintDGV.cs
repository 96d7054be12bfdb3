/*
 * Prints a DataGridView as a bordered table. CreateDocument first takes the visible columns in
 * display order and the rows to print. It then returns a PrintDocument whose PrintPage handler
 * draws a title, a header line and as many rows as fit on the page. Pages continue through a row
 * counter that the handlers share. DrawLine draws one row of cells, scaled so that all columns
 * together fill the margin width.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace PrintDataGrid
{
	/// <summary>
	/// Druckt die sichtbaren Spalten eines DataGridView als Tabelle mit Kopfzeile, über so viele
	/// Seiten wie nötig; die Spaltenbreiten werden auf die Seitenbreite verteilt.
	/// </summary>
	public static class PrintDGV
	{
		public static void Print_DataGridView(DataGridView dgv, bool SelectedRowsOnly, bool Landscape)
		{
			try
			{
				// Errors from building the document or from printing are shown in a message box
				// and are not rethrown to the caller.
				CreateDocument(dgv, SelectedRowsOnly, Landscape).Print();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Drucken", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public static PrintDocument CreateDocument(DataGridView dgv, bool SelectedRowsOnly, bool Landscape)
		{
			List<DataGridViewColumn> columns = new List<DataGridViewColumn>();
			foreach (DataGridViewColumn col in dgv.Columns)
				if (col.Visible)
					columns.Add(col);
			// Sorting by DisplayIndex prints the columns in the order the user sees on screen, not
			// in collection order.
			columns.Sort((a, b) => a.DisplayIndex.CompareTo(b.DisplayIndex));

			List<DataGridViewRow> rows = new List<DataGridViewRow>();
			foreach (DataGridViewRow row in dgv.Rows)
				if (!row.IsNewRow && (!SelectedRowsOnly || row.Selected))
					rows.Add(row);

			Form form = dgv.FindForm();
			PrintDocument doc = new PrintDocument();
			doc.DocumentName = form != null ? form.Text : dgv.Name;
			doc.DefaultPageSettings.Landscape = Landscape;
			int nextRow = 0;
			// Both handlers capture nextRow. Resetting it in BeginPrint lets the same document be
			// printed again from the first row.
			doc.BeginPrint += (s, e) => nextRow = 0;
			doc.PrintPage += (s, e) =>
			{
				Rectangle m = e.MarginBounds;
				Font bold = new Font(dgv.Font, FontStyle.Bold);
				float lineHeight = dgv.Font.GetHeight(e.Graphics) + 4;
				float totalWidth = 0;
				foreach (DataGridViewColumn col in columns)
					totalWidth += col.Width;
				// Example: columns 100 and 300 wide on a 600-unit margin give a scale of 1.5, so
				// the cells become 150 and 450. When the total width is 0, the scale stays 1.
				float scale = totalWidth > 0 ? m.Width / totalWidth : 1;
				StringFormat format = new StringFormat(StringFormatFlags.NoWrap) { Trimming = StringTrimming.EllipsisCharacter, LineAlignment = StringAlignment.Center };

				float y = m.Top;
				e.Graphics.DrawString(doc.DocumentName, bold, Brushes.Black, m.Left, y);
				y += lineHeight * 1.5f;
				y = DrawLine(e.Graphics, columns, c => c.HeaderText, bold, format, m.Left, y, lineHeight, scale);
				// The title and header are drawn on every page. A data row is drawn only if it
				// fits entirely above the bottom margin.
				while (nextRow < rows.Count && y + lineHeight <= m.Bottom)
				{
					DataGridViewRow row = rows[nextRow++];
					y = DrawLine(e.Graphics, columns, c => Convert.ToString(row.Cells[c.Index].FormattedValue), dgv.Font, format, m.Left, y, lineHeight, scale);
				}
				// HasMorePages makes the PrintPage handler run again for the next page, continuing
				// at nextRow.
				e.HasMorePages = nextRow < rows.Count;
				bold.Dispose();
			};
			return doc;
		}

		private static float DrawLine(Graphics g, List<DataGridViewColumn> columns, Func<DataGridViewColumn, string> text, Font font, StringFormat format, float x, float y, float height, float scale)
		{
			foreach (DataGridViewColumn col in columns)
			{
				// Every cell has the same height. Its width is the screen width times the scale,
				// and x advances by that width, so the cells sit edge to edge.
				RectangleF cell = new RectangleF(x, y, col.Width * scale, height);
				g.DrawRectangle(Pens.Gray, cell.X, cell.Y, cell.Width, cell.Height);
				g.DrawString(text(col), font, Brushes.Black, RectangleF.Inflate(cell, -2, 0), format);
				x += cell.Width;
			}
			return y + height;
		}
	}
}
