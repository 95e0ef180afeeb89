/*
 * Off-screen form that opens one workbook in an ExcelViewer, applies the ExcelView filter and
 * saves a picture of the selected area. When the form is first shown, it reads settings from the
 * first filter if that is an ExcelView filter and opens the source file. It then activates the
 * worksheet, sets the display options, selects the range or the used range, copies that selection
 * to BrowserBitmap and writes it to the target file. Errors are logged to the database instead of
 * thrown. The form always closes itself, which ends its caller's message loop and, through the
 * viewer's handle destruction, closes Excel.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Common;
using DTO.Enums;
using MediaServerConstants;
using Cylerio.CommonLibrary.Extensions;
using Excel = Microsoft.Office.Interop.Excel;

namespace BL.Transformations
{
    public class FormXlsBrowser : Form
    {
        public Bitmap BrowserBitmap;
        private readonly DTO.Transformation _dtoTransformation;
        private readonly string _sourceFile;
        private readonly string _tempTargetFile;

        //filter
        private string _worksheet = "";
        /// <summary>
        /// Stays empty when there is no ExcelView filter, which makes ApplyXlsFilters select the
        /// used range.
        /// </summary>
        private string _range = "";
        private bool _displayGridlines = true;
        private bool _displayZeros = true;
        private bool _updateLinks;
        private bool _refreshConnections;

        private System.ComponentModel.IContainer components = null;
        private ExcelViewer excelViewer1;

        public FormXlsBrowser(DTO.Transformation transformation, string sourceFile, string targetfile)
        {
            InitializeComponent();
            _dtoTransformation = transformation;
            _sourceFile = sourceFile;
            _tempTargetFile = targetfile;
            // The viewer's retry limit comes from the first source's TimeoutSec, so a source
            // timeout of 10 allows up to eleven attempts for each Excel call.
            excelViewer1.TimeOutSec = _dtoTransformation.Sources[0].TimeoutSec;
        }

        private void FormXlsBrowser_Load(object sender, EventArgs e)
        {
            // The prefix is added only once, even if Load runs again.
            if (!this.Text.StartsWith(Constants.ApplicationName))
            {
                this.Text = Constants.ApplicationName + @" - " + this.Text;
            }
        }

        private void FormXlsBrowser_Shown(object sender, EventArgs e)
        {
            try
            {
                //get filters
                if (_dtoTransformation.Filters.Count > 0)
                {
                    var filter = _dtoTransformation.Filters[0];
                    // Only the first filter is read, matching Validate's rule that an ExcelView
                    // filter must come first. bool.Parse throws on text other than True or False,
                    // and the catch below handles that.
                    if (filter.FilterDefNameAsEnum == FilterDefName.ExcelView)
                    {
                        _worksheet = filter.GetPropertyByEnum(PropertyDefName.ExcelWorksheet).PropertyValue;
                        _range = filter.GetPropertyByEnum(PropertyDefName.ExcelRange).PropertyValue;
                        _displayGridlines = bool.Parse(filter.GetPropertyByEnum(PropertyDefName.ExcelDisplayGridlines).PropertyValue);
                        _displayZeros = bool.Parse(filter.GetPropertyByEnum(PropertyDefName.ExcelDisplayZeros).PropertyValue);
                        _updateLinks = bool.Parse(filter.GetPropertyByEnum(PropertyDefName.ExcelUpdateLinks).PropertyValue);
                        _refreshConnections = bool.Parse(filter.GetPropertyByEnum(PropertyDefName.ExcelRefreshConnections).PropertyValue);
                    }
                }

                excelViewer1.OpenFile(_sourceFile, _updateLinks, _refreshConnections);
                // Must run before RangeToBitmap, because RangeToBitmap copies whatever Excel has
                // selected.
                ApplyXlsFilters();

                BrowserBitmap = excelViewer1.RangeToBitmap();

                if (!_tempTargetFile.IsNullOrBlanc()) {
                    BrowserBitmap.Save(_tempTargetFile, Common.GetImageFormatFromExtension(_tempTargetFile, ImageFormat.Jpeg));
                }

            }
            catch (Exception ex) {
                // Errors are only logged here; the caller learns of a failure from the missing
                // target file.
                new LogWriter(BL.Enums.LogMode.Database).WriteMessage(_dtoTransformation.Id, ex.Message, ex.ToString(), BL.Enums.SeverityFlag.FatalOnTransformationLevel);
            }
            finally
            {
                // Closing ends Application.Run in Do_Xls2Picture.GetImageFromXls.
                this.Close();
            }
        }

        /// <summary>
        /// Apply filters restricting the excel area
        /// </summary>
        private void ApplyXlsFilters()
        {

            // A worksheet that cannot be activated is logged, and the rest of the method still
            // works on whichever sheet is active.
            if (!_worksheet.IsNullOrBlanc())
            {
                try
                {
                    ((Excel._Worksheet)excelViewer1.Application.ActiveWorkbook.Sheets[_worksheet]).Activate();
                }
                catch (Exception e)
                {
                    Trace.WriteLine("FormXlsBrowser::ApplyXlsFilters:Exception " + e.Message);
                    new LogWriter(BL.Enums.LogMode.Database).WriteMessage(_dtoTransformation.Id, e.Message, e.ToString(), BL.Enums.SeverityFlag.FatalOnTransformationLevel);
                }
            }
            excelViewer1.Application.ActiveWindow.DisplayGridlines = _displayGridlines;
            excelViewer1.Application.ActiveWindow.DisplayZeros = _displayZeros;
            excelViewer1.Application.ActiveWindow.DisplayWhitespace = false;
            
            // The range is selected, not returned, because ExcelViewer.RangeToBitmap copies
            // Application.Selection.
            if (Common.RangeToCoordinates(_range).Length == 2)
            {
                ((Excel.Worksheet)excelViewer1.Application.ActiveSheet).Range[_range].Select();
            }
            else
            {
                ((Excel.Worksheet)excelViewer1.Application.ActiveSheet).UsedRange.Select();
            }
        }

        /// <summary>
        /// normal dispose routine
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The form starts at -2000, -2000 with no border, taskbar entry or control box, so Excel
        /// runs in a window the user does not see.
        /// </summary>
        private void InitializeComponent()
        {
            this.excelViewer1 = new ExcelViewer();
            this.SuspendLayout();
            // 
            // excelViewer1
            // 
            this.excelViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.excelViewer1.Location = new System.Drawing.Point(0, 0);
            this.excelViewer1.Margin = new System.Windows.Forms.Padding(0);
            this.excelViewer1.Name = "excelViewer1";
            this.excelViewer1.Size = new System.Drawing.Size(330, 303);
            this.excelViewer1.TabIndex = 1;
            this.excelViewer1.TabStop = false;
            this.excelViewer1.Text = "excelViewer2";
            // 
            // FormXlsBrowser
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(330, 303);
            this.ControlBox = false;
            this.Controls.Add(this.excelViewer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(-2000, -2000);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormXlsBrowser";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Excel preview";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormXlsBrowser_Load);
            this.Shown += new System.EventHandler(this.FormXlsBrowser_Shown);
            this.ResumeLayout(false);

        }
    }
}
