/*
 * Builds a one-source transformation over a temporary workbook and asks the filter drop-down
 * source for its worksheet choices twice: once while the file exists and once after it is deleted.
 * The error provider on the control must be empty in the first case and set in the second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DTO.Enums;
using Xunit;

namespace Tests
{
    /// <summary>The filter panel's worksheet drop-down (FilterControlsManager → BL.Common.GetComboDataSourceForFilter).</summary>
    public class UiFilterTests
    {
        [Fact]
        public void WorksheetChoices_AreTheSheetsOfTheSource_ElseTheErrorShowsAtTheControl()
        {
            string path = Path.Combine(Path.GetTempPath(), "uifilter-" + Guid.NewGuid().ToString("N") + ".xlsx");
            TestHelpers.WriteWorkbook(path);
            var tf = new DTO.Transformation { Sources = new List<DTO.Source> { new DTO.Source { SourcePath = path } } };
            using (var control = new Control())
            using (var errors = new ErrorProvider())
            {
                // Re-queries on every call. Each item is read by reflection, with its Column1 and
                // Column2 joined by a space, so a sheet Data spanning A1:B2 becomes "Data A1:B2".
                IEnumerable<string> Choices() => ((IEnumerable)BL.Common.GetComboDataSourceForFilter(tf, null, PropertyDefName.ExcelWorksheet, control, errors))
                    .Cast<object>().Select(i => i.GetType().GetProperty("Column1").GetValue(i) + " " + i.GetType().GetProperty("Column2").GetValue(i)).ToList();

                Assert.Equal(new[] { "Data A1:B2" }, Choices());
                Assert.Equal("", errors.GetError(control));

                File.Delete(path);
                Assert.Empty(Choices());
                Assert.NotEqual("", errors.GetError(control));
            }
        }
    }
}
