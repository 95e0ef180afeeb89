/*
 * Drives the main window's commands in-process. Each test saves its jobs into a freshly rebuilt
 * database and an emptied temp folder, then opens FormMain through Window. Ribbon items are fired
 * by reflection through Click, private handlers are run with TestHelpers' Call, and private fields
 * are read with Field. Show brings a saved transformation onto the screen, and FilterEditor finds
 * the editor bound to a filter property. Modal dialogs opened by a command are answered from a
 * WinForms Timer, whose Tick runs on the UI thread while the dialog's message loop is running. The
 * assertions then check the DTOs, the tree, the tabs or the database.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DTO;
using Xunit;
using static Tests.TestHelpers;

namespace Tests
{
    /// <summary>
    /// The job, transformation, source, test and preview commands of the main window,
    /// run on FormMain as the program opens it behind the licence, on a fresh job database.
    /// </summary>
    public class UiCommandTests
    {
        /// <summary>
        /// One folder serves every test of the class; the constructor deletes and recreates it, so
        /// each test starts with it empty.
        /// </summary>
        private static readonly string Dir = Path.Combine(Path.GetTempPath(), "uicommandtests");

        /// <summary>Clicks a command of the ribbon or a menu.</summary>
        private static void Click(BarItem item) =>
            typeof(BarItem).GetMethod("PerformClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item, new object[] { null });

        /// <summary>FormMain shown; disposing it also stops the timers of its managers, which outlive it.</summary>
        private sealed class Window : IDisposable
        {
            /// <summary>
            /// Created with the Window instance; the constructor then shows it and pumps pending
            /// messages, so loading and first layout have run before a test touches the form.
            /// </summary>
            public readonly UI.FormMain Form = new UI.FormMain();

            public Window()
            {
                Form.Show();
                Application.DoEvents();
            }

            public void Dispose()
            {
                // Stops each timer held in a non-public instance field whose declared type is
                // exactly Timer, on the form and on its two managers, so no tick reaches them once
                // the form is gone.
                foreach (object owner in new object[] { Form, Field<object>(Form, "_jobCanvasManager"), Field<object>(Form, "_treeListManager") })
                    foreach (FieldInfo timer in owner.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.FieldType == typeof(Timer)))
                        ((Timer)timer.GetValue(owner)).Stop();
                // Disposed only after the timers are stopped, so no pending tick runs against a
                // disposed form.
                Form.Dispose();
            }
        }

        /// <summary>
        /// Saves a one-transformation job whose output file name keeps only the source's extension,
        /// for example "/tmp/a.txt" gives "*.txt", with output going to Dir/out. The source path
        /// need not exist unless the test runs the job.
        /// </summary>
        private static DTO.Job SaveJob(string name, string transformationDefName, string sourcePath)
        {
            var job = new DTO.Job { JobName = name, DefaultDestinationDirectory = Dir };
            var tf = BL.Job.AddNewTransformation(job, DAL.TransformationDef.GetByTransformationDefName(transformationDefName), job.DataChangedDetector, true);
            tf.DestinationDirectory = Path.Combine(Dir, "out");
            tf.FileName = "*" + Path.GetExtension(sourcePath);
            tf.Sources[0].SourcePath = sourcePath;
            BL.Job.Save(job, true, true);
            return job;
        }

        private static void Show(UI.FormMain form, DTO.Transformation tf)
        {
            // The transformation is matched by Id, not by reference, because the form works on job
            // objects of its own loading; Single throws if no job, or more than one, holds it.
            DTO.Job job = form.CurrentJobCc.Jobs.Single(j => j.Transformations.Exists(t => t.Id == tf.Id));
            form.DataToScreen(job, job.Transformations.Single(t => t.Id == tf.Id), null, null, typeof(DTO.Transformation), UI.RefreshType.NoneOrAuto);
        }

        /// <summary>The editor of a property in the filter panel's shown tab.</summary>
        private static DevExpress.XtraEditors.BaseEdit FilterEditor(UI.FormMain form, DTO.Enums.PropertyDefName name) =>
            form.Controls.Find("xtraTabControlFilters", true).OfType<DevExpress.XtraTab.XtraTabControl>().Single().SelectedTabPage
                .Controls.OfType<DevExpress.XtraLayout.LayoutControl>().Single().Controls.OfType<DevExpress.XtraEditors.BaseEdit>()
                .Single(e => (e.Tag as DTO.Property)?.PropertyDefNameAsEnum == name);

        /// <summary>
        /// xUnit makes a new instance for every test, so each test gets a rebuilt database and an
        /// empty folder.
        /// </summary>
        public UiCommandTests()
        {
            TestDb.Fresh();
            if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
            Directory.CreateDirectory(Dir);
        }

        [Fact]
        public void NewJob_WithTransformationsSourceAndFilter_IsSavedAndReloadedUnchanged()
        {
            using (var window = new Window())
            {
                UI.FormMain form = window.Form;
                Click(Field<BarItem>(form, "iJobNew"));
                DTO.Job job = form.CurrentJob;
                Assert.True(job.HasChanges());

                BarSubItem tfAdd = Field<BarSubItem>(form, "iTfAdd");
                Click(tfAdd.ItemLinks.Cast<BarItemLink>().Single(l => l.Item.Caption == "File copy").Item);
                form.CurrentSource.SourcePath = Path.Combine(Dir, "*.txt");
                // The second source is added with no path, which is why the reload expects ""
                // after the first path.
                Call(form, "SourceAdd", SourceKind.General);
                Click(tfAdd.ItemLinks.Cast<BarItemLink>().Single(l => l.Item.Caption == "Picture to picture").Item);
                BarSubItem filterAdd = Field<BarSubItem>(form, "iFilterAdd");
                // The filter submenu's links are searched only after this handler has run; the
                // filter goes to the current transformation, Picture to picture, as the check on
                // Transformations[1] shows.
                Call(form, "FilterAdd_RefreshSubMenu", filterAdd, EventArgs.Empty);
                // Matching "esize" takes the first caption holding "Resize" or "resize".
                Click(filterAdd.ItemLinks.Cast<BarItemLink>().First(l => l.Item.Caption.Contains("esize")).Item);

                Click(Field<BarItem>(form, "iJobCcSave"));
                Assert.False(form.CurrentJobCc.HasChanges());
                Assert.True(job.Id > 0);

                // Undo after the save drops the in-memory job and brings back the stored one, so
                // the reloaded job is a different object with the same content.
                Call(form, "JobCcUndoChanges");
                DTO.Job reloaded = form.CurrentJob;
                Assert.NotSame(job, reloaded);
                Assert.Equal(job.JobName, reloaded.JobName);
                Assert.Equal(new[] { "FileCopy", "PictureToPicture" }, reloaded.Transformations.Select(t => t.TransformationDefName));
                Assert.Equal(new[] { Path.Combine(Dir, "*.txt"), "" }, reloaded.Transformations[0].Sources.Select(s => s.SourcePath));
                Assert.Equal(new[] { "Resize" }, reloaded.Transformations[1].Filters.Select(f => f.FilterDefName));
            }
        }

        [Fact]
        public void JobTest_CopiesTheFileAndReportsInTheResultsPanel()
        {
            File.WriteAllText(Path.Combine(Dir, "a.txt"), "hello");
            DTO.Job job = SaveJob("Copy job", "FileCopy", Path.Combine(Dir, "a.txt"));
            using (var window = new Window())
            {
                UI.FormMain form = window.Form;
                Show(form, job.Transformations[0]);
                BarCheckItem testButton = Field<BarCheckItem>(form, "iJobTestStartStop");
                Click(testButton);
                // The check button stays down while the test run lasts; messages are pumped until
                // it pops up or 60 seconds pass, and one more pump lets the last results reach the
                // panel.
                for (var until = DateTime.Now.AddSeconds(60); testButton.Down && DateTime.Now < until;)
                    Application.DoEvents();
                Application.DoEvents();

                string results = Field<RichTextBox>(form, "rtbResults").Text;
                Assert.False(testButton.Down);
                // The results text is the failure message, so a missing copy shows what the run
                // reported.
                Assert.True(File.Exists(Path.Combine(Dir, "out", "a.txt")), results);
                Assert.Contains("Ended: " + job.Transformations[0].TransformationName, results);
                Assert.Contains("Ready - job [Copy job] has been tested.", results);
                Assert.Equal(DTO.Enums.TfStatus.Ready, form.CurrentJob.Transformations[0].StatusAsEnum);
            }
        }

        [Fact]
        public void Sources_AreAddedMovedAndDeleted()
        {
            DTO.Job job = SaveJob("Sources", "FileCopy", "/tmp/one.txt");
            using (var window = new Window())
            {
                UI.FormMain form = window.Form;
                Show(form, job.Transformations[0]);
                DTO.Transformation tf = form.CurrentJob.Transformations[0];
                // The new source becomes the current source, which the move and the delete below
                // act on.
                Call(form, "SourceAdd", SourceKind.General);
                DTO.Source added = form.CurrentSource;
                Assert.Equal(2, tf.Sources.Count);

                Call(form, "SourceSpinLeft");
                // The expected array is built after the move, so tf.Sources[1] is the original
                // source and the added one must now be first.
                Assert.Equal(new[] { added, tf.Sources[1] }, tf.Sources);
                // The sequence numbers are renumbered in steps of ten after the move.
                Assert.Equal(new[] { 10, 20 }, tf.Sources.Select(s => s.SequenceNumber));
                var tabs = form.Controls.Find("xtraTabControlSources", true).OfType<DevExpress.XtraTab.XtraTabControl>().Single();
                Assert.Same(added, tabs.TabPages[0].Tag);

                // Deletes the current source, the added one, leaving only the original path and
                // one tab.
                form.SourceDelete(false);
                Assert.Equal(new[] { "/tmp/one.txt" }, tf.Sources.Select(s => s.SourcePath));
                Assert.Single(tabs.TabPages);
                Assert.True(form.CurrentJob.HasChanges());
            }
        }

        [Fact]
        public void Transformation_IsMovedToAnotherJob()
        {
            DTO.Job jobA = SaveJob("Job A", "FileCopy", "/tmp/a.txt");
            SaveJob("Job B", "FileCopy", "/tmp/b.txt");
            using (var window = new Window())
            using (var timer = new Timer { Interval = 200 })
            {
                UI.FormMain form = window.Form;
                Show(form, jobA.Transformations[0]);
                // The tick polls every 200 ms until the job selection dialog is open, checks the
                // first listed job and sets DialogResult to OK, which ends the modal loop so
                // TfMove_ItemClick can return. The assertions show that first entry is Job B.
                timer.Tick += (s, e) =>
                {
                    var select = Application.OpenForms.OfType<UI.FormSelectJobs>().FirstOrDefault();
                    if (select == null) return;
                    var list = select.Controls.Find("checkedListBoxJobs", true).OfType<CheckedListBox>().Single();
                    list.SetItemChecked(0, true);
                    select.DialogResult = DialogResult.OK;
                };
                timer.Start();
                Call(form, "TfMove_ItemClick", null, null);

                DTO.Job a = form.CurrentJobCc.Jobs.Single(j => j.JobName == "Job A");
                DTO.Job b = form.CurrentJobCc.Jobs.Single(j => j.JobName == "Job B");
                Assert.Empty(a.Transformations);
                // The moved transformation is appended after Job B's own, and both jobs stay
                // unsaved.
                Assert.Equal(new[] { "/tmp/b.txt", "/tmp/a.txt" }, b.Transformations.Select(t => t.Sources[0].SourcePath));
                Assert.True(b.HasChanges());
            }
        }

        [Fact]
        public void PictureSource_IsPreviewed()
        {
            string picture = Path.Combine(Dir, "p.png");
            // A 64 by 48 bitmap is written as the source, so the preview's image size can be
            // checked against it.
            using (var bitmap = new Bitmap(64, 48)) bitmap.Save(picture);
            DTO.Job job = SaveJob("Pictures", "PictureToPicture", picture);
            using (var window = new Window())
            {
                UI.FormMain form = window.Form;
                Show(form, job.Transformations[0]);
                Call(form, "PreviewOriginal_ItemClick", null, null);
                UI.FormMediaPreview preview = Field<UI.FormMediaPreview>(form, "_formMediaPreview");
                Assert.True(preview.Visible);
                Assert.Equal(new Size(64, 48), preview.pictureBox.Image.Size);

                Click(Field<BarItem>(form, "iPreviewClose"));
                // The close command disposes the preview form, not merely hiding it.
                Assert.True(preview.IsDisposed);
            }
        }

        [Fact]
        public void PreviewApply_ShowsTheNewCropInTheFilterPanel()
        {
            string picture = Path.Combine(Dir, "p.png");
            using (var bitmap = new Bitmap(200, 150)) bitmap.Save(picture);
            DTO.Job job = SaveJob("Crop", "PictureToPicture", picture);
            // A Crop filter is added after the first save and the job saved again, so the window
            // loads it from the database.
            BL.Transformation.AddFilter(job.Transformations[0], BL.FilterDef.GetByFilterDefName("Crop"), job.DataChangedDetector);
            BL.Job.Save(job, true, true);
            using (var window = new Window())
            {
                UI.FormMain form = window.Form;
                Show(form, job.Transformations[0]);
                Call(form, "PreviewFiltered", 1);
                UI.FormMediaPreview preview = Field<UI.FormMediaPreview>(form, "_formMediaPreview");
                // The picture is scrolled 30 pixels left in a 102 by 50 client area; applying
                // turns that view into the crop: CropX = -Left = 30, Width = client width = 102.
                preview.pictureBox.Left = -30;
                preview.ClientSize = new Size(102, 50);

                Call(form, "PreviewApply");
                // EditValue is compared as text, so the check holds whatever numeric type the
                // editor keeps.
                Assert.Equal("30", Convert.ToString(FilterEditor(form, DTO.Enums.PropertyDefName.CropX).EditValue));
                Assert.Equal("102", Convert.ToString(FilterEditor(form, DTO.Enums.PropertyDefName.Width).EditValue));
                Click(Field<BarItem>(form, "iPreviewClose"));
            }
        }

        [Fact]
        public void FilterDelete_WhileTheDeletedFiltersEditorHasFocus_LeavesTheShownFilterCurrent()
        {
            DTO.Job job = SaveJob("Filters", "XmlToXml", "/tmp/in.xml");
            // XmlToXml gets an Encryption filter and then an Xslt filter; the Encryption filter's
            // key editor is the one focused below.
            foreach (string name in new[] { "Encryption", "Xslt" })
                BL.Transformation.AddFilter(job.Transformations[0], BL.FilterDef.GetByFilterDefName(name), job.DataChangedDetector);
            BL.Job.Save(job, true, true);
            using (var window = new Window())
            {
                UI.FormMain form = window.Form;
                Show(form, job.Transformations[0]);
                var key = FilterEditor(form, DTO.Enums.PropertyDefName.EncKey);
                // Activation and focus are retried for up to two seconds, since the window may not
                // take focus on the first attempt.
                for (var until = DateTime.Now.AddSeconds(2); !key.ContainsFocus && DateTime.Now < until;)
                {
                    form.Activate();
                    key.Focus();
                    Application.DoEvents();
                }
                Assert.True(key.ContainsFocus);

                // The filter whose editor holds the focus is deleted while that editor still has
                // it; the Xslt filter must then be the current one.
                form.FilterDelete(false);
                Assert.Equal("Xslt", UI.DataManager.CurrentFilter.FilterDefName);
            }
        }

        [Fact]
        public void SavingTheOnlyChangedJob_LeavesNothingUnsaved()
        {
            SaveJob("Kept", "FileCopy", "/tmp/a.txt");
            using (var window = new Window())
            {
                UI.FormMain form = window.Form;
                // The job itself is shown, not a transformation, so the name change below is a
                // change to the current job.
                form.DataToScreen(form.CurrentJobCc.Jobs[0], null, null, null, typeof(DTO.Job), UI.RefreshType.NoneOrAuto);
                form.CurrentJob.JobName = "Changed";
                // Renaming the only job makes the save-all command available.
                Assert.True(Field<BarItem>(form, "iJobCcSave").Enabled);

                // Saving just that job must leave the collection with no changes, so save-all
                // turns off again.
                Click(Field<BarItem>(form, "iJobSave"));
                Assert.False(form.CurrentJobCc.HasChanges());
                Assert.False(Field<BarItem>(form, "iJobCcSave").Enabled);
            }
        }

        [Fact]
        public void UnsavedChanges_AreUndone()
        {
            SaveJob("Kept", "FileCopy", "/tmp/a.txt");
            using (var window = new Window())
            {
                UI.FormMain form = window.Form;
                form.DataToScreen(form.CurrentJobCc.Jobs[0], null, null, null, typeof(DTO.Job), UI.RefreshType.NoneOrAuto);
                form.CurrentJob.JobName = "Changed";
                // A new unsaved job is added on top of the rename, so undo has two changes to
                // drop.
                Click(Field<BarItem>(form, "iJobNew"));
                Assert.True(form.CurrentJobCc.HasChanges());

                Call(form, "JobCcUndoChanges");
                // Undo reloads the stored jobs: the new job disappears and the rename is gone.
                Assert.Equal(new[] { "Kept" }, form.CurrentJobCc.Jobs.Select(j => j.JobName));
                Assert.False(form.CurrentJobCc.HasChanges());
            }
        }

        [Fact]
        public void DiagramCaption_ShowsTheJobNameWithoutWritingItBack()
        {
            DTO.Job saved = SaveJob("Weather feed", "FileCopy", "/tmp/a.txt");
            using (var window = new Window())
            {
                UI.FormMain form = window.Form;
                Show(form, saved.Transformations[0]);
                Control caption = form.Controls.Find("gcJobDiagram", true).Single();
                // The caption is built as "Job Diagram (" + job name + ")".
                Assert.Equal("Job Diagram (Weather feed)", caption.Text);

                // Validating every child control must not copy the caption text back into the job
                // name.
                form.ValidateChildren(ValidationConstraints.None);
                Assert.Equal("Weather feed", form.CurrentJob.JobName);
                form.CurrentJob.JobName = "Rain feed";
                // The caption follows later renames of the job.
                Assert.Equal("Job Diagram (Rain feed)", caption.Text);
            }
        }

        [Fact]
        public void SelectingTheJobWhileItsTransformationIsCurrent_ShowsTheJob()
        {
            DTO.Job saved = SaveJob("Job", "FileCopy", "/tmp/a.txt");
            using (var window = new Window())
            {
                UI.FormMain form = window.Form;
                Show(form, saved.Transformations[0]);
                // The job is shown while its transformation is the current item; the focused type
                // must switch to the job.
                form.DataToScreen(form.CurrentJob, null, null, null, typeof(DTO.Job), UI.RefreshType.NoneOrAuto);
                Assert.Equal(typeof(DTO.Job), form.CurrentFocusedType);
            }
        }

        [Fact]
        public void ShowingOrRedrawingATransformation_LeavesItsOrderedListsAsTheyAre()
        {
            // XmlToDatabase is used because its transformation comes with at least two filters, as
            // the first MoveNext calls show.
            DTO.Job saved = SaveJob("Lists", "XmlToDatabase", "/tmp/a.xml");
            using (var window = new Window())
            {
                UI.FormMain form = window.Form;
                Show(form, saved.Transformations[0]);
                DTO.Transformation tf = form.CurrentJob.Transformations[0];
                // The enumerators are taken before the redraw. The filters still giving a next
                // item, and the single source giving none, shows that both lists still hold the
                // same items after the redraw and the tab-move handler.
                var filters = tf.Filters.GetEnumerator();
                var sources = tf.Sources.GetEnumerator();
                Assert.True(filters.MoveNext() && sources.MoveNext());

                form.DataToScreen(form.CurrentJob, tf, null, null, typeof(DTO.Transformation), UI.RefreshType.TfsAndChildren);
                Call(form, "Sources_TabPageMoved", null, EventArgs.Empty);
                Assert.True(filters.MoveNext());
                Assert.False(sources.MoveNext());
            }
        }

        [Fact]
        public void NewAndCopiedJobsAndNewFilters_AreShownSelectedInTheTree()
        {
            using (var window = new Window())
            {
                UI.FormMain form = window.Form;
                // The tree is checked by reference: each focused node's Tag must be the very
                // object the form holds as current.
                var tree = form.Controls.Find("treeList", true).OfType<DevExpress.XtraTreeList.TreeList>().Single();
                Click(Field<BarItem>(form, "iJobNew"));
                Assert.Same(form.CurrentJob, tree.FocusedNode.Tag);
                Assert.Same(form.CurrentJobCc, tree.FocusedNode.ParentNode.Tag);

                Click(Field<BarSubItem>(form, "iTfAdd").ItemLinks.Cast<BarItemLink>().Single(l => l.Item.Caption == "Picture to picture").Item);
                Assert.Same(form.CurrentJob, tree.FocusedNode.ParentNode.Tag);
                BarSubItem filterAdd = Field<BarSubItem>(form, "iFilterAdd");
                Call(form, "FilterAdd_RefreshSubMenu", filterAdd, EventArgs.Empty);
                Click(filterAdd.ItemLinks.Cast<BarItemLink>().First(l => l.Item.Caption.Contains("esize")).Item);
                Assert.Equal("Resize", ((DTO.Filter)tree.FocusedNode.Tag).FilterDefName);

                // The copied job is focused, its name ends with "(copy)", and its first child node
                // holds its own first transformation.
                Click(Field<BarItem>(form, "iJobCopy"));
                Assert.Same(form.CurrentJob, tree.FocusedNode.Tag);
                Assert.EndsWith("(copy)", form.CurrentJob.JobName);
                Assert.Same(form.CurrentJob.Transformations[0], tree.FocusedNode.Nodes[0].Tag);
            }
        }

        [Fact]
        public void CopiedJob_KeepsOneAutoLinkedSource()
        {
            var job = new DTO.Job { JobName = "Linked", DefaultDestinationDirectory = Dir };
            DTO.TransformationDef fileCopy = DAL.TransformationDef.GetByTransformationDefName("FileCopy");
            // Both transformations are FileCopy; the upper one's output name "*.txt" is what the
            // link between them carries.
            DTO.Transformation upper = BL.Job.AddNewTransformation(job, fileCopy, job.DataChangedDetector, true);
            DTO.Transformation lower = BL.Job.AddNewTransformation(job, fileCopy, job.DataChangedDetector, true);
            upper.FileName = "*.txt";
            // The job is saved before Connect and MakeLinkAuto, so both transformations already
            // carry database ids when they are linked.
            BL.Job.Save(job, true, true);
            BL.Transformation.Connect(upper, lower);
            BL.Transformation.MakeLinkAuto(upper, lower);
            BL.Job.Save(job, true, true);
            using (var window = new Window())
            {
                UI.FormMain form = window.Form;
                Show(form, lower);
                Click(Field<BarItem>(form, "iJobCopy"));
                // The copy is saved with all other jobs, so the check below reads what the save
                // left in the collection.
                Click(Field<BarItem>(form, "iJobCcSave"));

                DTO.Job copy = form.CurrentJobCc.Jobs.Single(j => j.JobName == "Linked (copy)");
                // In the copy, the sources after the first on the transformation with no
                // DependentTransformationId must be exactly one, marked AutoLink.
                List<DTO.Source> linked = copy.Transformations.Single(t => t.DependentTransformationId == null).Sources.Skip(1).ToList();
                Assert.Single(linked);
                Assert.True(linked[0].AutoLink);
            }
        }

        [Fact]
        public void RestApiAndOAuth2Sources_AreOfferedForTheKindsThatReadThem()
        {
            DTO.Job json = SaveJob("Json", "JsonToXml", "/tmp/a.json");
            DTO.Job text = SaveJob("Text", "MultipleTextToSingleText", "/tmp/a.txt");
            using (var window = new Window())
            {
                UI.FormMain form = window.Form;
                Show(form, json.Transformations[0]);
                // A JsonToXml transformation offers both the REST API source and the OAuth2 source
                // commands.
                Assert.Equal(BarItemVisibility.Always, Field<BarItem>(form, "barButtonItemRestApi").Visibility);
                Assert.Equal(BarItemVisibility.Always, Field<BarItem>(form, "barButtonItemOAuth2").Visibility);

                Show(form, text.Transformations[0]);
                // A MultipleTextToSingleText transformation hides the REST API command.
                Assert.Equal(BarItemVisibility.Never, Field<BarItem>(form, "barButtonItemRestApi").Visibility);
            }
        }

        [Fact]
        public void OAuth2SourceNode_WhenSelected_StaysSelectedAndShowsItsSource()
        {
            DTO.Job job = SaveJob("Json", "JsonToXml", "/tmp/a.json");
            var source = new OAuth2Source(job.DataChangedDetector) { SourceName = "OAuth2", SourcePath = "" };
            // The one loopback address fills the OAuth2 source's own Url and its token request's
            // Url and Body.
            source.OAuth2SourceData.Url = source.OAuth2SourceData.Oauth2Data.Url = source.OAuth2SourceData.Oauth2Data.Body = "http://127.0.0.1/";
            job.Transformations[0].Sources[0] = source;
            BL.Job.Save(job, true, true);
            using (var window = new Window())
            {
                UI.FormMain form = window.Form;
                Show(form, job.Transformations[0]);
                var tree = form.Controls.Find("treeList", true).OfType<DevExpress.XtraTreeList.TreeList>().Single();
                tree.FocusedNode = tree.FindNode(n => n.Tag is OAuth2Source);
                // Messages are pumped for two full seconds, so any deferred handlers run before
                // the selection is checked.
                for (var until = DateTime.Now.AddSeconds(2); DateTime.Now < until;)
                    Application.DoEvents();

                Assert.IsType<OAuth2Source>(form.CurrentSource);
                Assert.Same(form.CurrentSource, tree.FocusedNode.Tag);
            }
        }

        [Fact]
        public void RestApiSource_TakesWhatIsTypedAndSavesIt()
        {
            DTO.Job job = SaveJob("Rest", "XmlToXml", "/tmp/a.xml");
            using (var window = new Window())
            {
                UI.FormMain form = window.Form;
                Show(form, job.Transformations[0]);
                // The saved source is deleted first, so after the add the REST API source is the
                // only one, as Single expects when reading back.
                form.SourceDelete(false);
                Call(form, "SourceAdd", SourceKind.RestApi);
                object panel = Field<System.Collections.IList>(form, "_sourceControlsManagerList")[0];
                // Checking OAuth2 brings in the token request's editors, and the message pump lets
                // them be laid out before they are filled.
                Field<DevExpress.XtraEditors.CheckEdit>(panel, "_checkOAuth2").Checked = true;
                Application.DoEvents();
                // Each editor bound to a field named Url, Headers or Body is given "owner
                // type.field", for example "Oauth2Data.Url", so the saved values show which object
                // each editor wrote into.
                foreach (var editor in Field<Control>(panel, "_layoutControl").Controls.OfType<DevExpress.XtraEditors.BaseEdit>())
                    foreach (Binding b in editor.DataBindings)
                        if ("Url Headers Body".Contains(b.BindingMemberInfo.BindingField))
                            editor.EditValue = b.DataSource.GetType().Name + "." + b.BindingMemberInfo.BindingField;
                Click(Field<BarItem>(form, "iJobSave"));
            }
            // Read back from the database after the window is closed, so only what was saved is
            // checked.
            RestApiData saved = BL.Job.GetById(job.Id, 3).Transformations[0].Sources.Single().RestApiData;
            Assert.Equal(new[] { "RestApiData.Url", "RestApiData.Headers", "RestApiData.Body", "Oauth2Data.Url", "Oauth2Data.Body" },
                new[] { saved.Url, saved.Headers, saved.Body, saved.Oauth2Data.Url, saved.Oauth2Data.Body });
        }

        [Fact]
        public void DbSettings_CreateTablesAndSave_StoresRealFolders()
        {
            // As after start-up, the cached settings hold real folders; the database goes under them.
            BL.MainConfiguration.ValidateStoredValues();
            using (var window = new Window())
            using (var timer = new Timer { Interval = 300 })
            {
                // The database is emptied after the window has loaded, so the settings dialog
                // meets a database with no tables.
                TestDb.Execute("DROP DATABASE mediaserver; CREATE DATABASE mediaserver");
                timer.Tick += (s, e) =>
                {
                    var dialog = Application.OpenForms.OfType<UI.FormDbInfo>().FirstOrDefault();
                    if (dialog == null) return;
                    // The timer stops itself at the first sight of the dialog, so the two buttons
                    // are clicked only once.
                    timer.Stop();
                    foreach (string name in new[] { "buttonCreateTables", "buttonSave" })
                        ((Button)dialog.Controls.Find(name, true).Single()).PerformClick();
                };
                timer.Start();
                Call(window.Form, "SetDbSettings");
            }
            // After tables are created and the settings saved, no stored value may still hold the
            // literal "[COMMONAPPDATA]" text.
            Assert.DoesNotContain("[COMMONAPPDATA]", (string)TestDb.Execute("SELECT GROUP_CONCAT(`Value`) FROM MainConfiguration"));
        }
    }
}
