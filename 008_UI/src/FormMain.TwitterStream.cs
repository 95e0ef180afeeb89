/*
 * Streams tweets of the current transformation either into the results panel or into its database,
 * each turned on by its own toggle button. Every start validates the transformation in
 * StreamCollectorCreate, which registers the collector; the database path also keeps its
 * ResultStore. Releasing either button calls StreamCollectorsStop, which ends every stream of both
 * kinds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalvoMex.ApiStream;
using DevExpress.XtraEditors;
using MediaServerConstants;
using Cylerio.CommonLibrary.Extensions;

namespace UI
{
    /// <summary>
    /// The Twitter stream of the current (Twitter to database) transformation, shown in the
    /// results panel or written to its database, until the button is pressed again.
    /// </summary>
    public partial class FormMain
    {
        /// <summary>
        /// A store is added before its collector is created, so it is disposed at the next stop
        /// even when that creation threw.
        /// </summary>
        private readonly List<IDisposable> _streamResultStores = new List<IDisposable>();

        private void TfTwitterStreamToResultsPanelStartStop()
        {
            // A button that is up after the click means stop; this also ends any stream started by
            // the other button.
            if (!iTfTwitterStreamToResultsPanel.Down)
            {
                StreamCollectorsStop();
                return;
            }
            try
            {
                // No result store here: each received JSON object only becomes a line in the
                // results panel.
                StreamCollector streamCollector = StreamCollectorCreate(null);
                streamCollector.StartCollecting((jsonObject, token) => ResultsAppendLine(jsonObject.ToString(), true));
                ResultsAppendLine("Twitter stream of [" + DataManager.CurrentTransformation.TransformationName + "] to the results panel started.", true);
            }
            catch (Exception ex)
            {
                // Raises the button again after a failed start, so it shows the stream as not
                // running.
                iTfTwitterStreamToResultsPanel.Down = false;
                XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void TfTwitterStreamToDbStartStop()
        {
            if (!iTfTwitterStreamToDb.Down)
            {
                StreamCollectorsStop();
                return;
            }
            try
            {
                var resultStore = new BL.ResultStore(DataManager.CurrentTransformation);
                _streamResultStores.Add(resultStore);
                StreamCollector streamCollector = StreamCollectorCreate(resultStore);
                streamCollector.StartCollecting();
                ResultsAppendLine("Twitter stream of [" + DataManager.CurrentTransformation.TransformationName + "] to the database started.", true);
            }
            catch (Exception ex)
            {
                iTfTwitterStreamToDb.Down = false;
                XtraMessageBox.Show(BL.Common.ExceptionToString(ex), Constants.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// A collector for the current transformation, once it is valid; stream errors go to the
        /// results panel.
        /// </summary>
        private StreamCollector StreamCollectorCreate(IResultStore resultStore)
        {
            // Both checks throw ApplicationException, which the start methods catch and show, so
            // nothing is registered for an invalid transformation.
            if (DataManager.CurrentTransformation == null)
                throw new ApplicationException("Select a transformation first.");
            string errors = BL.Transformations.Twitter2Database.Validate(DataManager.CurrentTransformation);
            if (!errors.IsNullOrBlanc())
                throw new ApplicationException(errors);
            StreamCollector streamCollector = BL.Transformations.Twitter2Database.CreateStreamCollector(DataManager.CurrentTransformation, resultStore,
                exc => ResultsAppendLine("Twitter stream: " + exc.Message, true));
            // Registered before the caller starts it, so StreamCollectorsStop also reaches a
            // collector whose start threw.
            _streamCollectors.Add(streamCollector);
            return streamCollector;
        }

        /// <summary>
        /// Stops the collectors before disposing the stores they write to, then raises both buttons
        /// so the toggles match the emptied lists.
        /// </summary>
        private void StreamCollectorsStop()
        {
            _streamCollectors.ForEach(s => s.StopCollecting());
            _streamCollectors.Clear();
            _streamResultStores.ForEach(r => r.Dispose());
            _streamResultStores.Clear();
            _streamCollectorStopTime = DateTime.Now;
            iTfTwitterStreamToResultsPanel.Down = false;
            iTfTwitterStreamToDb.Down = false;
            ResultsAppendLine("Twitter stream stopped.", false);
        }
    }
}
