/*
 * Holds the fixed catalogue of property definitions that describes each filter's settings. For
 * every property it records the data type, display order, label, tooltip, allowed list items,
 * default value and visibility, keyed by a filter name and a property name taken from enum member
 * names. The catalogue lives in one static list that PropertyDefs fills on its first call and then
 * hands out unchanged until ResetList empties it. While filling the list, PropertyDefs reconciles
 * each hardcoded default with a stored default record. A stored value replaces the hardcoded one,
 * and when no record exists one is saved from the hardcoded value. GetByFilterDefName and
 * GetByDefNames both go through PropertyDefs, so whichever lookup runs first triggers that
 * database pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Cylerio.LogWriter;
using DTO;
using DTO.Enums;
using DTO.Constants;

namespace DAL
{
    /// <summary>
    /// Static holder with no instances. All callers share the single list in PropertyDefTable, and
    /// nothing here copies entries, so the catalogue is built once per process unless ResetList is
    /// called between uses.
    /// </summary>
    public static class PropertyDef
    {
        /// <summary>
        /// Starts empty, and PropertyDefs treats an empty list as "not built yet". Only the
        /// reference is readonly: the same list object lives for the whole process, while ResetList
        /// clears its contents and PropertyDefs refills them.
        /// </summary>
        private static readonly List<DTO.PropertyDef> PropertyDefTable = new List<DTO.PropertyDef>();

        /// <summary>
        /// Empties the cache so that the next call to PropertyDefs, made directly or through either
        /// lookup, rebuilds every entry and runs the stored-default pass again. That rebuild picks
        /// up default records changed since the last build. Lists already returned by
        /// GetByFilterDefName are separate lists and keep their entries.
        /// </summary>
        public static void ResetList()
        {
            // Clear keeps the same list object. A reference obtained earlier from PropertyDefs
            // therefore becomes empty at once and later shows the rebuilt entries, rather than
            // keeping the old ones.
            PropertyDefTable.Clear();
        }

        /// <summary>
        /// Returns the properties of one filter in display order. The result is a new list built
        /// from the cache, so sorting it, adding to it or removing from it leaves the cache
        /// untouched. A filter name with no entries, including an empty string or null, yields an
        /// empty list rather than null, because every cached entry has a non-null FilterDefName
        /// produced by ToString.
        /// </summary>
        public static List<DTO.PropertyDef> GetByFilterDefName(string filterDefName)
        {
            // Matching uses string ==, which is ordinal and case-sensitive, against the enum
            // member names stored in FilterDefName. Callers should therefore pass a FilterDefName
            // member converted with ToString and not a display label. For example "Border" returns
            // three entries, while "border" returns none.
            List<DTO.PropertyDef> propertyDefList = PropertyDefs().FindAll(delegate(DTO.PropertyDef fopd) { return fopd.FilterDefName == filterDefName; });
            // Orders ascending by SequenceNumber, which each filter numbers from 1 on its own, so
            // insertion order does not decide the display order. List.Sort is not a stable sort,
            // so two entries of one filter with equal SequenceNumber could come back in either
            // order. For Crop the result is CropX (1), CropY (2), Width (3), Height (4).
            propertyDefList.Sort(delegate(DTO.PropertyDef p1, DTO.PropertyDef p2) { return p1.SequenceNumber.CompareTo(p2.SequenceNumber); });
            return propertyDefList;
        }

        /// <summary>
        /// Finds one property by the pair of filter name and property name. Both names are needed
        /// because several property names occur under more than one filter: Width and Height under
        /// Browsersize, Crop and Resize; WaitTimeSec under Wait and JustWait; Header and Footer
        /// under SurroundWith and TextSurroundWith; Description under ReadDatabase and Xslt. The
        /// same holds for the Api and Xd names used twice further down.
        /// </summary>
        public static DTO.PropertyDef GetByDefNames (string filterDefName, string propertyDefName)
        {
            // List.Find stops at the first match in insertion order, so if a pair were ever added
            // twice the earlier entry would win. When nothing matches, Find returns the default
            // value of the element type, and that value goes back to the caller unchanged. For
            // example ("Crop", "BorderColor") matches nothing, because BorderColor is defined only
            // under Border.
            DTO.PropertyDef foundPropertyDef = PropertyDefs().Find(delegate(DTO.PropertyDef fopd) { return fopd.FilterDefName == filterDefName && fopd.PropertyDefName == propertyDefName; });
            return foundPropertyDef;
        }

        /// <summary>
        /// Builds the catalogue on first use and returns the shared cached list on every later
        /// call. A build appends every hardcoded definition below, then aligns each entry's
        /// DefaultValue with the stored default records through one database context. Only the
        /// building call therefore reads from the database and may write new records. Calls that
        /// find the list filled take the early exit and touch no database.
        /// </summary>
        public static List<DTO.PropertyDef> PropertyDefs()
        {
            // A non-empty list counts as built. The entries are appended before the database pass
            // runs, so an exception thrown during that pass leaves the list filled with hardcoded
            // defaults. The next call then returns that list as it is, without repeating the pass,
            // until ResetList is called.
            if (PropertyDefTable.Count > 0)
            {
                // Returns the cache itself, not a copy. Adding or removing items through this
                // reference changes what GetByFilterDefName and GetByDefNames search from then on.
                return PropertyDefTable;
            }

            // Every definition stores its keys as enum member names produced by ToString, and
            // stores DataType as a string name the same way. Renaming a member of FilterDefName or
            // PropertyDefName therefore changes the key, so default records saved under the old
            // name stop matching, and the pass at the end saves a fresh record under the new name.
            // SequenceNumber restarts at 1 for each filter.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Border.ToString(), PropertyDefName = PropertyDefName.BorderThickness.ToString(), DataType = DataType.Integer.ToString(), SequenceNumber = 1, Label = "Border thickness (pixels)", Tooltip = "Thickness of the borderlines, specified in pixels", DefaultValue = "1", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Border.ToString(), PropertyDefName = PropertyDefName.BorderColor.ToString(), DataType = DataType.Color.ToString(), SequenceNumber = 2, Label = "Border color", Tooltip = "Name or hex value of the color to be used", DefaultValue = "Black", Visible = true });
            // Items holds the choices of a DropDownList property as one comma-separated string.
            // Here it is a single choice, which is also the default.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Border.ToString(), PropertyDefName = PropertyDefName.BorderStyle.ToString(), DataType = DataType.DropDownList.ToString(), SequenceNumber = 3, Label = "Border style", Items = "Solid", Tooltip = "Border line-style to be used. For now, only 'Solid' is supported", DefaultValue = "Solid", Visible = true });

            // Browsersize defaults its width and height to 800 and 600. Like every DefaultValue
            // these are strings, since they are exchanged with string-valued default records, and
            // the Integer DataType is the only marker of their kind. The stray trailing commas in
            // these two initializers are legal C# and add nothing.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Browsersize.ToString(), PropertyDefName = PropertyDefName.Width.ToString(), DataType = DataType.Integer.ToString(), SequenceNumber = 1, Label = "Browser width (pixels)", Tooltip = "Width of the virtual browser that is used to render the webpage", DefaultValue = "800", Visible = true, });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Browsersize.ToString(), PropertyDefName = PropertyDefName.Height.ToString(), DataType = DataType.Integer.ToString(), SequenceNumber = 2, Label = "Browser height (pixels)", Tooltip = "Height of the virtual browser that is used to render the webpage", DefaultValue = "600", Visible = true, });
            // ChannelTemplate has a single Directory-typed property with an empty default. Its
            // tooltip is broken into lines with \r\n, while many later tooltips use a bare \n, so
            // whatever shows tooltips gets both styles.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.ChannelTemplate.ToString(), PropertyDefName = PropertyDefName.Directory.ToString(), DataType = DataType.Directory.ToString(), SequenceNumber = 1, Label = "Directory", Tooltip = "Full name of the directory that contains the\r\nChanneltemplatefile and other files that\r\nbelong to the template", DefaultValue = "", Visible = true });
            // The four Integer properties of Crop describe a cutting rectangle. With the defaults
            // X=0, Y=0, Width=320 and Height=240, a 320 by 240 area is cut starting at the
            // top-left corner. Width and Height here share their property names with Browsersize
            // and Resize, and only FilterDefName tells them apart.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Crop.ToString(), PropertyDefName = PropertyDefName.CropX.ToString(), DataType = DataType.Integer.ToString(), SequenceNumber = 1, Label = "Cutting rectangle X (pixels)", Tooltip = "X-position (left) from where to cut the image", DefaultValue = "0", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Crop.ToString(), PropertyDefName = PropertyDefName.CropY.ToString(), DataType = DataType.Integer.ToString(), SequenceNumber = 2, Label = "Cutting rectangle Y (pixels)", Tooltip = "Y-position (top) from where to cut the image", DefaultValue = "0", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Crop.ToString(), PropertyDefName = PropertyDefName.Width.ToString(), DataType = DataType.Integer.ToString(), SequenceNumber = 3, Label = "Cutting rectangle Width (pixels)", Tooltip = "Horizontal size of the area to be cut", DefaultValue = "320", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Crop.ToString(), PropertyDefName = PropertyDefName.Height.ToString(), DataType = DataType.Integer.ToString(), SequenceNumber = 4, Label = "Cutting rectangle Height (pixels)", Tooltip = "Vertical size of the area to be cut", DefaultValue = "240", Visible = true });

            // The database-type choices come from Common.GetDescriptionlistFromEnum applied to the
            // DatabaseType enum, not from a literal, so adding a member to that enum changes this
            // list at the next build. None of the eight DbConnection entries sets DefaultValue.
            // Each keeps whatever the DTO initialises it to, and that is the value the pass at the
            // end saves when no record exists yet.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.DbConnection.ToString(), PropertyDefName = PropertyDefName.XdDbType.ToString(), DataType = DataType.DropDownList.ToString(), SequenceNumber = 1, Label = "Database type", Items = Common.GetDescriptionlistFromEnum(typeof(DatabaseType)), Tooltip = "Select the appropriate target database type", Visible = true });
            // Server and server port are both plain String properties. The port is not typed as
            // Integer, so any text is accepted as its default.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.DbConnection.ToString(), PropertyDefName = PropertyDefName.XdServer.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 2, Label = "Server", Tooltip = "Server name (MS SQL Server and MySQL only)", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.DbConnection.ToString(), PropertyDefName = PropertyDefName.XdServerPort.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 3, Label = "Server port", Tooltip = "Server port number (MySQL only)", Visible = true });
            // Database uses the File data type, although its tooltip allows a database name as
            // well as a filename.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.DbConnection.ToString(), PropertyDefName = PropertyDefName.XdDatabase.ToString(), DataType = DataType.File.ToString(), SequenceNumber = 4, Label = "Database", Tooltip = "Database name or filename", Visible = true });
            // This filter has two Password-typed entries, XdDbPassword here and XdPassword further
            // down, with the identical label "Password". Only their property names, sequence
            // numbers and tooltips tell them apart.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.DbConnection.ToString(), PropertyDefName = PropertyDefName.XdDbPassword.ToString(), DataType = DataType.Password.ToString(), SequenceNumber = 5, Label = "Password", Tooltip = "Password for protected databasefile (MS Access/MS Access 2007 only)", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.DbConnection.ToString(), PropertyDefName = PropertyDefName.XdWorkgroupFile.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 6, Label = "Workgroupfile", Tooltip = "Workgroup or system file (MS Access only). ", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.DbConnection.ToString(), PropertyDefName = PropertyDefName.XdUserId.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 7, Label = "User", Tooltip = "User id/User name (not for MS Access 2007)", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.DbConnection.ToString(), PropertyDefName = PropertyDefName.XdPassword.ToString(), DataType = DataType.Password.ToString(), SequenceNumber = 8, Label = "Password", Tooltip = "Password (not for MS Access 2007)", Visible = true });

            // DbTable maps XML records to table rows through five entries: target table, record
            // element, identifier column, identifier element and identifier datatype. The defaults
            // follow the convention laid down in the query tooltips, with square brackets around
            // field names and angle brackets around XML element names.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.DbTable.ToString(), PropertyDefName = PropertyDefName.XdTableName.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 1, Label = "Target table name", Tooltip = "Name of target table in the database.", DefaultValue = "[table1]", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.DbTable.ToString(), PropertyDefName = PropertyDefName.XdRecordElement.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 2, Label = "Corresponding record element", Tooltip = "Name of XML-element that corresponds with a single database record.", DefaultValue = "<record_element>", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.DbTable.ToString(), PropertyDefName = PropertyDefName.XdIdColumn.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 3, Label = "Identifier column", Tooltip = "Name of table column that contains a unique record identifier.", DefaultValue = "[ID]", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.DbTable.ToString(), PropertyDefName = PropertyDefName.XdIdElement.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 4, Label = "Corresponding XML data element", Tooltip = "Name of the XML element or attribute that contains the identifying value for a record.", DefaultValue = "<id>", Visible = true });
            // The identifier datatype offers "character" or "numeric" and defaults to numeric.
            // TdTable repeats the same two-item list under its own filter name.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.DbTable.ToString(), PropertyDefName = PropertyDefName.XdIdDatatype.ToString(), DataType = DataType.DropDownList.ToString(), SequenceNumber = 5, Label = "Datatype", Tooltip = "Datatype of the identifier.", Items = "character,numeric", DefaultValue = "numeric", Visible = true });

            // DbInsertQuery and DbUpdateQuery each hold a single Memo property. Its long tooltip,
            // split with \n, documents the placeholder syntax: <element> for elements,
            // <element@attribute> for attributes and [field] for columns. Each default is a sample
            // statement written in that syntax.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.DbInsertQuery.ToString(), PropertyDefName = PropertyDefName.XdInsertQuery.ToString(), DataType = DataType.Memo.ToString(), SequenceNumber = 1, Label = "INSERT query", Tooltip = "SQL INSERT query to insert element-data into a table.\n\nA WHERE clause is allowed, but not needed. The Media Server\nadds or extends a WHERE clause with a check on Id (must not exist).\n\nEnter elementnames as <name>,\nenter attributes as <address@street>,\nenter fieldnames as [name] or [street].\nUse square brackets as name-delimiter.\nUse single quotes as text-delimiter.\nNB: for a MS Access-database you must use field and\n    element names in the order they appear in the\n    XML source.", DefaultValue = "INSERT INTO MyTable ([name], [street]) VALUES (<name>, <address@street>)", Visible = true });
            // The UPDATE default quotes each placeholder in single quotes because both sample
            // fields are text, following the tooltip's rule that single quotes delimit text.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.DbUpdateQuery.ToString(), PropertyDefName = PropertyDefName.XdUpdateQuery.ToString(), DataType = DataType.Memo.ToString(), SequenceNumber = 1, Label = "UPDATE query", Tooltip = "SQL UPDATE query to update element-data in a table.\n\nA WHERE clause is allowed, but not needed. The Media Server\nadds or extends a WHERE clause with a check on Id (must exist).\n\nEnter elementnames as <name>,\nenter attributes as <address@street>,\nenter fieldnames as [name] or [street].\nUse square brackets as name-delimiter.\nUse single quotes as text-delimiter.\nE.g. UPDATE [MyTable]\n     SET [name] = '<name>',\n         [street] = '<address@street>',\n         [number] = <address@number>", DefaultValue = "UPDATE [MyTable] SET [name] = '<name>', [street] = '<address@street>'", Visible = true });

            // ExcelWorksheet uses DataType.DropDown, a different value from the DropDownList used
            // elsewhere, and sets no Items. The choices therefore do not come from this catalogue,
            // and its empty default means the default worksheet according to its tooltip.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.ExcelView.ToString(), PropertyDefName = PropertyDefName.ExcelWorksheet.ToString(), DataType = DataType.DropDown.ToString(), SequenceNumber = 1, Label = "Worksheet", Tooltip = "Name of the worksheet that you want to be selected.\r\nLeave empty to get the default worksheet.\r\nIf you open the list you see an extra column with\r\nthe used range values of each worksheet.", DefaultValue = "", Visible = true });
            // ExcelRange is a free-text String whose empty default, according to its tooltip,
            // selects all used cells. An example of a filled value is "A1:G15".
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.ExcelView.ToString(), PropertyDefName = PropertyDefName.ExcelRange.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 2, Label = "Range to display", Tooltip = "Range within the worksheet that must be displayed.\r\nFor example 'A1:G15'.\r\nLeave this field empty to get the range of all used cells.", DefaultValue = "", Visible = true });
            // The four Bool flags of ExcelView store their defaults as the strings "True" and
            // "False", the same text bool.ToString produces. Here only the zeros flag defaults to
            // True.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.ExcelView.ToString(), PropertyDefName = PropertyDefName.ExcelDisplayGridlines.ToString(), DataType = DataType.Bool.ToString(), SequenceNumber = 3, Label = "Display gridlines", Tooltip = "Uncheck to hide the gridlines", DefaultValue = "False", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.ExcelView.ToString(), PropertyDefName = PropertyDefName.ExcelDisplayZeros.ToString(), DataType = DataType.Bool.ToString(), SequenceNumber = 4, Label = "Display zeros", Tooltip = "Uncheck to hide the zeros", DefaultValue = "True", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.ExcelView.ToString(), PropertyDefName = PropertyDefName.ExcelUpdateLinks.ToString(), DataType = DataType.Bool.ToString(), SequenceNumber = 5, Label = "Update Links", Tooltip = "Check to update content from external files", DefaultValue = "False", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.ExcelView.ToString(), PropertyDefName = PropertyDefName.ExcelRefreshConnections.ToString(), DataType = DataType.Bool.ToString(), SequenceNumber = 6, Label = "Refresh Connections", Tooltip = "Check to refresh connections to external data (database, ...)", DefaultValue = "False", Visible = true });

            // FacebookGraphApi has one Memo property whose default is a sample Graph API path with
            // a field selection. Unlike most entries, DefaultValue is set before Tooltip, but
            // initializer order has no effect on the result.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.FacebookGraphApi.ToString(), PropertyDefName = PropertyDefName.FacebookGraphParameter.ToString(), DataType = DataType.Memo.ToString(), SequenceNumber = 1, Label = "Graph API parameter", DefaultValue = "me?fields=id,name,posts.fields(story)", Tooltip = "Enter a Facebook Graph API parameter.\nTip: use Facebook Graph API Explorer to find possible values.", Visible = true });

            // Wait defines WaitTimeSec with default "0". JustWait, further down, defines the same
            // property name with the same label and default and a different tooltip, and only the
            // filter name separates the two.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Wait.ToString(), PropertyDefName = PropertyDefName.WaitTimeSec.ToString(), DataType = DataType.Integer.ToString(), SequenceNumber = 1, Label = "Wait time (sec)", Tooltip = "Number of seconds to pause the execution of this transformation", DefaultValue = "0", Visible = true });

            // ReadDatabase has three entries: an optional description, the tag name of the table
            // element and the SELECT statement. The default tag "table1" matches the table named
            // in the default SELECT.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.ReadDatabase.ToString(), PropertyDefName = PropertyDefName.Description.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 1, Label = "Description", Tooltip = "Optional description for this filter", DefaultValue = "", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.ReadDatabase.ToString(), PropertyDefName = PropertyDefName.DbTableTag.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 2, Label = "Table tag", Tooltip = "Tagname of XML element that represents the table", DefaultValue = "table1", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.ReadDatabase.ToString(), PropertyDefName = PropertyDefName.DbSqlSelect.ToString(), DataType = DataType.Memo.ToString(), SequenceNumber = 3, Label = "SQL SELECT", Tooltip = "SQL SELECT command that selects the data from the database", DefaultValue = "SELECT * FROM table1", Visible = true });

            // Resize defaults to a 320 by 240 target with aspect ratio not kept. The
            // AspectRatioEnabled line is indented with a tab but is an ordinary entry numbered 3.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Resize.ToString(), PropertyDefName = PropertyDefName.Width.ToString(), DataType = DataType.Integer.ToString(), SequenceNumber = 1, Label = "Resize width (pixels)", DefaultValue = "320", Tooltip = "Stretch or shrink the original picture to the specified width", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Resize.ToString(), PropertyDefName = PropertyDefName.Height.ToString(), DataType = DataType.Integer.ToString(), SequenceNumber = 2, Label = "Resize height (pixels)", DefaultValue = "240", Tooltip = "Stretch or shrink the original picture to the specified height", Visible = true });
	        PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Resize.ToString(), PropertyDefName = PropertyDefName.AspectRatioEnabled.ToString(), DataType = DataType.Bool.ToString(), SequenceNumber = 3, Label = "Keep Aspect Ratio", DefaultValue = "False", Tooltip = "Keep Aspect Ratio", Visible = true });

            // According to its tooltip, the sign of RotateAngle gives the direction: -90 turns a
            // quarter turn anticlockwise, 90 turns a quarter turn clockwise, and the default 0
            // leaves the image as it is. Whole degrees only, since the DataType is Integer.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Rotate.ToString(), PropertyDefName = PropertyDefName.RotateAngle.ToString(), DataType = DataType.Integer.ToString(), SequenceNumber = 1, Label = "Rotation angle (degrees, -left, +right)", DefaultValue = "0", Tooltip = "Specify the desired rotation as a whole number of degrees. A negative number causes a rotation to the left (anti clockwise) and a positive number causes a rotation to the right (clockwise).", Visible = true });
            // The default "Crop image" is spelled exactly as the first of the two Items, so a list
            // control can preselect it by text. The label reads "Resize canvas", the same as the
            // second item.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Rotate.ToString(), PropertyDefName = PropertyDefName.RotateResizeMode.ToString(), DataType = DataType.DropDownList.ToString(), SequenceNumber = 2, Label = "Resize canvas", DefaultValue = "Crop image", Items = "Crop image,Resize canvas", Tooltip = "Specify resize-mode to fit image after rotation.\nCrop image: image will be cropped by canvas-size\nResize canvas: resize the canvas so the image will fit", Visible = true });
            // The background colour defaults to "Black". Its tooltip says an empty value means
            // transparent, so an empty stored default can be meaningful here.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Rotate.ToString(), PropertyDefName = PropertyDefName.RotateColor.ToString(), DataType = DataType.Color.ToString(), SequenceNumber = 3, Label = "Background color", Tooltip = "Name or hex value of the color to be used for background filling.\nLeave empty for transparant color.\n(Support of transparant colors\ndepends on imagetype).", DefaultValue = "Black", Visible = true });

            // SurroundWith wraps XML output: the header default is an XML declaration followed by
            // an opening <outertag>, and the footer default closes that same tag. Changing one of
            // these defaults without the other leaves the wrapped output unbalanced.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.SurroundWith.ToString(), PropertyDefName = PropertyDefName.Header.ToString(), DataType = DataType.Memo.ToString(), SequenceNumber = 1, Label = "Header lines", DefaultValue = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><outertag>", Tooltip = "Enter the line(s) of XML that must be added to the beginning of the resulting XML document, usually a valid XML header and a start-tag for the XML root element.", Visible = true });
            // Footer is String-typed here but Memo-typed under TextSurroundWith, although both
            // entries share the Footer property name.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.SurroundWith.ToString(), PropertyDefName = PropertyDefName.Footer.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 2, Label = "Footer lines", DefaultValue = "</outertag>", Tooltip = "Enter the line(s) of XML that must be added at the end of the resulting XML document, usually the closing tag for the XML root element.", Visible = true });

            // The default statement is assembled from pieces joined with Environment.NewLine, so
            // its line breaks are the platform's newline and not a fixed \n. It lists 24 bracketed
            // columns and 24 placeholders in the same order. Some placeholders are wrapped in
            // single quotes and some are bare, following the tooltip's rule that single quotes
            // delimit text. The @ prefix applies only to the first literal, which holds no
            // escapes, so it changes nothing.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TdInsertQuery.ToString(), PropertyDefName = PropertyDefName.TdInsertQuery.ToString(), DataType = DataType.Memo.ToString(), SequenceNumber = 1, Label = "INSERT query", Tooltip = "SQL INSERT query to insert Twitter-data into a table.\n\nA WHERE clause is allowed, but not needed. The Media Server\nadds or extends a WHERE clause with a check on the identifier\nthat you specify (must not exist already).\n\nEnter elementnames as <name>,\nenter attributes as <address@street>,\nenter fieldnames as [name] or [street].\nUse square brackets as name-delimiter.\nUse single quotes as text-delimiter.\nNB:  for an MS Access-database you must use field and\n     element names in the order they appear in the\n     Twitter source.\nTip: use the default-value for a complete and ordered\n     list of all available Twitter elements.", DefaultValue = @"INSERT INTO [MyTable] " + Environment.NewLine +
                                                                                                "   ([created_at]," + Environment.NewLine +
                                                                                                "    [id]," + Environment.NewLine +
                                                                                                "    [id_str]," + Environment.NewLine +
                                                                                                "    [text]," + Environment.NewLine +
                                                                                                "    [source]," + Environment.NewLine +
                                                                                                "    [truncated]," + Environment.NewLine +
                                                                                                "    [in_reply_to_status_id]," + Environment.NewLine +
                                                                                                "    [in_reply_to_status_id_str]," + Environment.NewLine +
                                                                                                "    [in_reply_to_user_id]," + Environment.NewLine +
                                                                                                "    [in_reply_to_user_id_str]," + Environment.NewLine +
                                                                                                "    [in_reply_to_screen_name]," + Environment.NewLine +
                                                                                                "    [user]," + Environment.NewLine +
                                                                                                "    [geo]," + Environment.NewLine +
                                                                                                "    [coordinates]," + Environment.NewLine +
                                                                                                "    [place]," + Environment.NewLine +
                                                                                                "    [contributors]," + Environment.NewLine +
                                                                                                "    [retweet_count]," + Environment.NewLine +
                                                                                                "    [favorite_count]," + Environment.NewLine +
                                                                                                "    [entities]," + Environment.NewLine +
                                                                                                "    [favorited]," + Environment.NewLine +
                                                                                                "    [retweeted]," + Environment.NewLine +
                                                                                                "    [possibly_sensitive]," + Environment.NewLine +
                                                                                                "    [filter_level]," + Environment.NewLine +
                                                                                                "    [lang])" + Environment.NewLine +
                                                                                                " VALUES" + Environment.NewLine +
                                                                                                "   (<created_at>," + Environment.NewLine +
                                                                                                "    <id>," + Environment.NewLine +
                                                                                                "    '<id_str>'," + Environment.NewLine +
                                                                                                "    '<text>'," + Environment.NewLine +
                                                                                                "    '<source>'," + Environment.NewLine +
                                                                                                "    <truncated>," + Environment.NewLine +
                                                                                                "    <in_reply_to_status_id>," + Environment.NewLine +
                                                                                                "    '<in_reply_to_status_id_str>'," + Environment.NewLine +
                                                                                                "    <in_reply_to_user_id>," + Environment.NewLine +
                                                                                                "    '<in_reply_to_user_id_str>'," + Environment.NewLine +
                                                                                                "    '<in_reply_to_screen_name>'," + Environment.NewLine +
                                                                                                "    '<user>'," + Environment.NewLine +
                                                                                                "    '<geo>'," + Environment.NewLine +
                                                                                                "    '<coordinates>'," + Environment.NewLine +
                                                                                                "    '<place>'," + Environment.NewLine +
                                                                                                "    '<contributors>'," + Environment.NewLine +
                                                                                                "    <retweet_count>," + Environment.NewLine +
                                                                                                "    <favorite_count>," + Environment.NewLine +
                                                                                                "    '<entities>'," + Environment.NewLine +
                                                                                                "    <favorited>," + Environment.NewLine +
                                                                                                "    <retweeted>," + Environment.NewLine +
                                                                                                "    <possibly_sensitive>," + Environment.NewLine +
                                                                                                "    '<filter_level>'," + Environment.NewLine +
                                                                                                "    '<lang>')",
                                                                                                Visible = true });

            // TdTable repeats the DbTable entries without XdRecordElement. XdIdColumn, XdIdElement
            // and XdIdDatatype are therefore numbered 2, 3 and 4 here instead of 3, 4 and 5, and a
            // given property name can sit at different positions in different filters.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TdTable.ToString(), PropertyDefName = PropertyDefName.XdTableName.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 1, Label = "Target table name", Tooltip = "Name of target table in the database.", DefaultValue = "[table1]", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TdTable.ToString(), PropertyDefName = PropertyDefName.XdIdColumn.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 2, Label = "Identifier column", Tooltip = "Name of table column that contains an unique record identifier.", DefaultValue = "[ID]", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TdTable.ToString(), PropertyDefName = PropertyDefName.XdIdElement.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 3, Label = "Corresponding XML data element", Tooltip = "Name of the XML element or attribute that contains the identifying value for a record.", DefaultValue = "<id>", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TdTable.ToString(), PropertyDefName = PropertyDefName.XdIdDatatype.ToString(), DataType = DataType.DropDownList.ToString(), SequenceNumber = 4, Label = "Datatype", Tooltip = "Datatype of the identifier.", Items = "character,numeric", DefaultValue = "numeric", Visible = true });

            // ThrowException has one String property; its default "Custom message" becomes the
            // text of the exception the filter raises, according to the tooltip.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.ThrowException.ToString(), PropertyDefName = PropertyDefName.Message.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 1, Label = "Message", DefaultValue = "Custom message", Tooltip = "Enter a message text that will be used as the text of the intentionally thrown exception.", Visible = true });

            // TwitterSearch holds 18 entries numbered 1 to 18. The first chooses the output format
            // from atom, json or rss, defaulting to json. The rest are search criteria, and most
            // of them default to empty strings.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterSearch.ToString(), PropertyDefName = PropertyDefName.TwitterOutputFormat.ToString(), DataType = DataType.DropDownList.ToString(), SequenceNumber = 1, Label = "Output type", Items = "atom,json,rss", DefaultValue = "json", Tooltip = "Enter item from the list to specify the type of XML-file to generate", Visible = true });
            // The word and account criteria are plain String properties. The separators their
            // tooltips ask for, spaces here, are not enforced by this catalogue.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterSearch.ToString(), PropertyDefName = PropertyDefName.TwitterAllWords.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 2, Label = "All of these words", DefaultValue = "", Tooltip = "Include only tweets that contain all of these words. Use spaces to separate the words.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterSearch.ToString(), PropertyDefName = PropertyDefName.TwitterExactPhrase.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 3, Label = "This exact phrase", DefaultValue = "", Tooltip = "Include only tweets that contain this exact phrase", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterSearch.ToString(), PropertyDefName = PropertyDefName.TwitterAnyWord.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 4, Label = "Any of these words", DefaultValue = "", Tooltip = "Include only tweets that contain at least one of these words", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterSearch.ToString(), PropertyDefName = PropertyDefName.TwitterExcludeWords.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 5, Label = "None of these words", DefaultValue = "", Tooltip = "Exclude tweets that contain at least one of these words", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterSearch.ToString(), PropertyDefName = PropertyDefName.TwitterHashTags.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 6, Label = "Any of these hashtags", DefaultValue = "", Tooltip = "Include only tweets that contain any of these hastags. Use a space to separate the hashtags. Don't use a #-sign.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterSearch.ToString(), PropertyDefName = PropertyDefName.TwitterLanguage.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 7, Label = "Written in (language)", DefaultValue = "", Tooltip = "Include only tweets that are written in this language.\nUse a valid languagecode for Twitter, e.g. 'en', 'nl'.\nSee https://api.twitter.com/1/help/languages.xml \nfor a list of currently supported language-codes", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterSearch.ToString(), PropertyDefName = PropertyDefName.TwitterFromAccounts.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 8, Label = "From these accounts", DefaultValue = "", Tooltip = "Include only tweets that originate from one of these accounts. Use space as separator.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterSearch.ToString(), PropertyDefName = PropertyDefName.TwitterToAccounts.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 9, Label = "To these accounts", DefaultValue = "", Tooltip = "Include only tweets that are addressed to at least one of these accounts. Use space as separator.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterSearch.ToString(), PropertyDefName = PropertyDefName.TwitterMentionedAccounts.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 10, Label = "Mentioning these accounts", DefaultValue = "", Tooltip = "Include only tweets that refer to at least one of these accounts. Use space as separator.", Visible = true });
            // The geocode criterion is one String property holding three comma-separated parts, as
            // in the tooltip example that ends in "20km". Its tooltip describes the parts in a
            // different order from its example.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterSearch.ToString(), PropertyDefName = PropertyDefName.TwitterGeoCode.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 11, Label = "Near place", DefaultValue = "", Tooltip = "Include only tweets that originate from a location near these coordinates.\nUse longitude, latitude, radius (km/mi)\ne.g. '50.937256,5.796876,20km'.", Visible = true });
            // Positive, Negative and Question default to False, so they do not narrow a search
            // unless they are checked. Their labels end with trailing spaces, which are kept as
            // part of the label text.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterSearch.ToString(), PropertyDefName = PropertyDefName.TwitterPositive.ToString(), DataType = DataType.Bool.ToString(), SequenceNumber = 12, Label = "Positive :)  ", DefaultValue = "False", Tooltip = "Include only tweets that are marked with a positive sign :)", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterSearch.ToString(), PropertyDefName = PropertyDefName.TwitterNegative.ToString(), DataType = DataType.Bool.ToString(), SequenceNumber = 13, Label = "Negative :(  ", DefaultValue = "False", Tooltip = "Include only tweets that are marked with a negative sign :(", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterSearch.ToString(), PropertyDefName = PropertyDefName.TwitterQuestion.ToString(), DataType = DataType.Bool.ToString(), SequenceNumber = 14, Label = "Question ?  ", DefaultValue = "False", Tooltip = "Include only tweets that contain a question mark ?", Visible = true });
            // The retweet and reply flags default to True. Since their labels start with
            // "Exclude", True here means retweets and replies are left out.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterSearch.ToString(), PropertyDefName = PropertyDefName.TwitterRetweets.ToString(), DataType = DataType.Bool.ToString(), SequenceNumber = 15, Label = "Exclude retweets", DefaultValue = "True", Tooltip = "Exclude tweets that are retweets of another tweet", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterSearch.ToString(), PropertyDefName = PropertyDefName.TwitterReplies.ToString(), DataType = DataType.Bool.ToString(), SequenceNumber = 16, Label = "Exclude replies", DefaultValue = "True", Tooltip = "Exclude tweets that are a reply to a user", Visible = true });
            // TwitterAge is Integer-typed but defaults to an empty string. Code reading it as a
            // number therefore receives empty text unless a stored default replaces it. According
            // to its tooltip, 0 restricts results to today's tweets.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterSearch.ToString(), PropertyDefName = PropertyDefName.TwitterAge.ToString(), DataType = DataType.Integer.ToString(), SequenceNumber = 17, Label = "Max age (days)", DefaultValue = "", Tooltip = "This limits the result to tweets that are younger\nthan this number of days.\nUse 0 to see today's tweets only.\nNB: Twitter limits the availability of older\ntweets in search-results via API-calls,\nso you might miss some expected results.", Visible = true });
            // Max count defaults to "20"; the tooltip notes the service applies its own limits on
            // top of it.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterSearch.ToString(), PropertyDefName = PropertyDefName.TwitterMaxCount.ToString(), DataType = DataType.Integer.ToString(), SequenceNumber = 18, Label = "Max count", DefaultValue = "20", Tooltip = "Maximum number of tweets to return (within the limits of Twitter).", Visible = true });

            // TwitterStreamParameters has five entries. The filter level chooses from none, low or
            // medium and defaults to none, which according to the tooltip returns everything. The
            // other four are comma-separated String lists with empty defaults.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterStreamParameters.ToString(), PropertyDefName = PropertyDefName.TwitterStreamFilterLevel.ToString(), DataType = DataType.DropDownList.ToString(), SequenceNumber = 1, Label = "Filter level", Items = "none,low,medium", DefaultValue = "none", Tooltip = "Enter filter level from the list. 'None' gives all results, 'low' gives fewer results and 'medium' gives the fewest (but most relevant) results.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterStreamParameters.ToString(), PropertyDefName = PropertyDefName.TwitterStreamLanguage.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 2, Label = "Language code(s)", DefaultValue = "", Tooltip = "List of language codes to reduce results.\nE.g. the value 'en,nl' would give results in English and Dutch.\nData for which Twitter cannot detect the language will allways be included.\nThis filter acts as an AND condition.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterStreamParameters.ToString(), PropertyDefName = PropertyDefName.TwitterStreamFollow.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 3, Label = "Follow user(s)", DefaultValue = "", Tooltip = "Include only data from the specified user(s).\nEnter a comma separated list of user id's.\nThis filter acts as an AND condition.", Visible = true });
            // The Track tooltip explains that commas act as OR between phrases and spaces act as
            // AND within a phrase. For example "the Twitter" requires both words, while
            // "the,Twitter" accepts either.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterStreamParameters.ToString(), PropertyDefName = PropertyDefName.TwitterStreamTrack.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 4, Label = "Track", DefaultValue = "", Tooltip = "A comma-separated list of phrases which will be used to determine\nwhat Tweets will be delivered on the stream.\nA phrase may be one or more terms separated by spaces,\nand a phrase will match if all of the terms in the phrase\nare present in the Tweet, regardless of order and ignoring case.\nBy this model, you can think of commas as logical ORs,\nwhile spaces are equivalent to logical ANDs\n(e.g. ‘the Twitter’ is the AND Twitter,\nand ‘the,Twitter’ is the OR Twitter).\nThis filter acts as an AND condition.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TwitterStreamParameters.ToString(), PropertyDefName = PropertyDefName.TwitterStreamLocations.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 5, Label = "Locations", DefaultValue = "", Tooltip = "A comma-separated list of longitude,latitude pairs\nspecifying a set of bounding boxes to filter tweets by.\nThis filter acts as an OR condition.", Visible = true });

            // JustWait reuses WaitTimeSec with default "0". Its tooltip frames the pause as a wait
            // before the next filter runs.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.JustWait.ToString(), PropertyDefName = PropertyDefName.WaitTimeSec.ToString(), DataType = DataType.Integer.ToString(), SequenceNumber = 1, Label = "Wait time (sec)", DefaultValue = "0", Tooltip = "Enter the number of seconds to wait before executing the next filter or ending this transformation.", Visible = true });

            // Xslt pairs an optional Description, a property name shared with ReadDatabase, with a
            // Memo for the XSLT code. Both default to empty.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Xslt.ToString(), PropertyDefName = PropertyDefName.Description.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 1, Label = "Description", DefaultValue = "", Tooltip = "This is an optional description for the filter. Use it for a global explanation of the purpose of the XSLT code.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Xslt.ToString(), PropertyDefName = PropertyDefName.Xslt.ToString(), DataType = DataType.Memo.ToString(), SequenceNumber = 2, Label = "XSLT", DefaultValue = "", Tooltip = "Specify XSLT-code that transforms the given XML-source to a channel or whatever you would like to create from the XML-source.", Visible = true });

            // Encryption has six entries. The action chooses between encrypt and decrypt and
            // defaults to encrypt.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Encryption.ToString(), PropertyDefName = PropertyDefName.EncAction.ToString(), DataType = DataType.DropDownList.ToString(), SequenceNumber = 1, Label = "Action", Items = "encrypt,decrypt", DefaultValue = "encrypt", Tooltip = "Specify if you want to encrypt or decrypt the source.", Visible = true });
            // Items are built from EncryptionAlgorithm member names, giving "AES256,TripleDES",
            // and the default is AES256's name. Default and items come from the same enum, so they
            // stay consistent if a member is renamed.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Encryption.ToString(), PropertyDefName = PropertyDefName.EncAlgorithm.ToString(), DataType = DataType.DropDownList.ToString(), SequenceNumber = 2, Label = "Algorithm", Items = EncryptionAlgorithm.AES256.ToString() + "," + EncryptionAlgorithm.TripleDES.ToString(), DefaultValue = EncryptionAlgorithm.AES256.ToString(), Tooltip = "Specify the algorithm for the encryption.", Visible = true });
            // The initialization vector and the key are Password-typed and default to empty. Their
            // values therefore arrive through the stored default records or user input, not from
            // this catalogue.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Encryption.ToString(), PropertyDefName = PropertyDefName.EncInitializationVector.ToString(), DataType = DataType.Password.ToString(), SequenceNumber = 3, Label = "Initialization Vector", DefaultValue = "", Tooltip = "Specify the initialization vector for the encryption.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Encryption.ToString(), PropertyDefName = PropertyDefName.EncKey.ToString(), DataType = DataType.Password.ToString(), SequenceNumber = 4, Label = "Key", DefaultValue = "", Tooltip = "Specify the key for the encryption.", Visible = true });
            // The cipher mode and padding lists are fixed strings. Their defaults, CBC and None,
            // are each members of their own list.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Encryption.ToString(), PropertyDefName = PropertyDefName.EncCipherMode.ToString(), DataType = DataType.DropDownList.ToString(), SequenceNumber = 5, Label = "Cipher Mode", Items = "CBC,CFB,CTS,ECB,OFB", DefaultValue = "CBC", Tooltip = "Specify the mode for the encryption.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Encryption.ToString(), PropertyDefName = PropertyDefName.EncPaddingMode.ToString(), DataType = DataType.DropDownList.ToString(), SequenceNumber = 6, Label = "Padding Mode", Items = "ANSIX923,ISO10126,None,PKCS7,Zeros", DefaultValue = "None", Tooltip = "Specify the padding for the encryption.", Visible = true });
	
            // TextSurroundWith is the plain-text counterpart of SurroundWith. Both of its entries
            // are Memo-typed with empty defaults, so by default no text is added.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TextSurroundWith.ToString(), PropertyDefName = PropertyDefName.Header.ToString(), DataType = DataType.Memo.ToString(), SequenceNumber = 1, Label = "Header lines", DefaultValue = "", Tooltip = "Enter the line(s) that must be added to the beginning of the resulting text document.", Visible = true });
	        PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.TextSurroundWith.ToString(), PropertyDefName = PropertyDefName.Footer.ToString(), DataType = DataType.Memo.ToString(), SequenceNumber = 2, Label = "Footer lines", DefaultValue = "", Tooltip = "Enter the line(s) that must be added at the end of the resulting text document.", Visible = true });

            // ApiParameters has three entries: an HTTP verb limited to GET or POST with default
            // GET, headers one per line in a Memo, and a Memo body.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.ApiParameters.ToString(), PropertyDefName = PropertyDefName.ApiVerb.ToString(), DataType = DataType.DropDownList.ToString(), SequenceNumber = 1, Label = "API Verb", Items = "GET,POST", DefaultValue = "GET", Tooltip = "HTTP verb to be used", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.ApiParameters.ToString(), PropertyDefName = PropertyDefName.ApiHeaders.ToString(), DataType = DataType.Memo.ToString(), SequenceNumber = 2, Label = "API Headers", DefaultValue = "", Tooltip = "HTTP headers to be used. Separate headers with a new line.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.ApiParameters.ToString(), PropertyDefName = PropertyDefName.ApiBody.ToString(), DataType = DataType.Memo.ToString(), SequenceNumber = 3, Label = "API Body", DefaultValue = "", Tooltip = "HTTP body to be used.", Visible = true });

            // EmbeddedSource holds 15 entries numbered 1 to 15. It reuses ApiVerb, ApiHeaders and
            // ApiBody under this filter name, so these properties appear in both filters with the
            // same text but are distinguished by FilterDefName. The save mode chooses between
            // "file" and "embed in parent".
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.EmbeddedSource.ToString(), PropertyDefName = PropertyDefName.EsSaveMode.ToString(), DataType = DataType.DropDownList.ToString(), SequenceNumber = 1, Label = "Save Mode", Items = "file,embed in parent", DefaultValue = "file", Tooltip = "Choose where the data is saved: in the parent file or in a standalone file", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.EmbeddedSource.ToString(), PropertyDefName = PropertyDefName.EsChangeSourceData.ToString(), DataType = DataType.Bool.ToString(), SequenceNumber = 2, Label = "Change Source Data", DefaultValue = "False", Tooltip = "Changes the original file names in the source with the new file names.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.EmbeddedSource.ToString(), PropertyDefName = PropertyDefName.EsNaming.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 3, Label = "Naming", DefaultValue = "", Tooltip = "Defines the name of the file.", Visible = true });
            // The search mode chooses between xpath and regexp. The search pattern below is a free
            // String whose meaning depends on that choice.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.EmbeddedSource.ToString(), PropertyDefName = PropertyDefName.EsSearchMode.ToString(), DataType = DataType.DropDownList.ToString(), SequenceNumber = 4, Label = "Search Mode", Items = "xpath,regexp", DefaultValue = "xpath", Tooltip = "XPath or RegExp.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.EmbeddedSource.ToString(), PropertyDefName = PropertyDefName.EsSearchPattern.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 5, Label = "Search Pattern", DefaultValue = "", Tooltip = "XPath or RegExp Pattern.", Visible = true });
            // The download-mode choices are four DownloadModeConstants values joined with commas.
            // The default is the same constant as the first item, so the two stay aligned whatever
            // text that constant holds.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.EmbeddedSource.ToString(), PropertyDefName = PropertyDefName.EsDownloadMode.ToString(), DataType = DataType.DropDownList.ToString(), SequenceNumber = 6, Label = "Download Mode", Items = DownloadModeConstants.Simple + "," + DownloadModeConstants.Parameter + "," + DownloadModeConstants.RestApi + "," + DownloadModeConstants.RestApiJson, DefaultValue = DownloadModeConstants.Simple, Tooltip = "Download Mode.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.EmbeddedSource.ToString(), PropertyDefName = PropertyDefName.EsUrl.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 7, Label = "Url", DefaultValue = "", Tooltip = "Url used to download the item(s)", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.EmbeddedSource.ToString(), PropertyDefName = PropertyDefName.ApiVerb.ToString(), DataType = DataType.DropDownList.ToString(), SequenceNumber = 8, Label = "API Verb", Items = "GET,POST", DefaultValue = "GET", Tooltip = "HTTP verb to be used", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.EmbeddedSource.ToString(), PropertyDefName = PropertyDefName.ApiHeaders.ToString(), DataType = DataType.Memo.ToString(), SequenceNumber = 9, Label = "API Headers", DefaultValue = "", Tooltip = "HTTP headers to be used. Separate headers with a new line.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.EmbeddedSource.ToString(), PropertyDefName = PropertyDefName.ApiBody.ToString(), DataType = DataType.Memo.ToString(), SequenceNumber = 10, Label = "API Body", DefaultValue = "", Tooltip = "HTTP body to be used.", Visible = true });
            // The OAuth 2 mode chooses from none, parent or custom and defaults to none. The token
            // URL, body, access token and new-token flag that follow complete the OAuth settings.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.EmbeddedSource.ToString(), PropertyDefName = PropertyDefName.EsOauth2Mode.ToString(), DataType = DataType.DropDownList.ToString(), SequenceNumber = 11, Label = "OAuth 2 Mode", Items = "none,parent,custom", DefaultValue = "none", Tooltip = "Use OAuth 2.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.EmbeddedSource.ToString(), PropertyDefName = PropertyDefName.ApiOauth2Url.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 12, Label = "OAuth 2 Access Token Url", DefaultValue = "", Tooltip = "Url to get a new acces token.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.EmbeddedSource.ToString(), PropertyDefName = PropertyDefName.ApiOauth2Body.ToString(), DataType = DataType.Memo.ToString(), SequenceNumber = 13, Label = "Body", DefaultValue = "", Tooltip = "Body of the request.", Visible = true });
            // This is the only entry added with Visible = false. It still takes part in the
            // stored-default pass like every other entry, so a stored access token becomes its
            // DefaultValue.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.EmbeddedSource.ToString(), PropertyDefName = PropertyDefName.ApiOauth2AccessToken.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 14, Label = "Access Token", DefaultValue = "", Tooltip = "Current valid access token.", Visible = false });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.EmbeddedSource.ToString(), PropertyDefName = PropertyDefName.ApiOauth2GenerateNewToken.ToString(), DataType = DataType.Bool.ToString(), SequenceNumber = 15, Label = "New token for each request", DefaultValue = "False", Tooltip = "Generates a new access token for each request.", Visible = true });
            // FindAndReplace has five entries. The search mode chooses from normal, extended or
            // regexp with default normal. Case-sensitive matching defaults to True and whole-word
            // matching to False.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.FindAndReplace.ToString(), PropertyDefName = PropertyDefName.FindString.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 1, Label = "Find what", DefaultValue = "", Tooltip = "Text to search for.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.FindAndReplace.ToString(), PropertyDefName = PropertyDefName.ReplaceString.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 2, Label = "Replace with", DefaultValue = "", Tooltip = "Text that replaces the found text.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.FindAndReplace.ToString(), PropertyDefName = PropertyDefName.SearchMode.ToString(), DataType = DataType.DropDownList.ToString(), SequenceNumber = 3, Label = "Search Mode", Items = "normal,extended,regexp", DefaultValue = "normal", Tooltip = "Normal, Extended or RegExp.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.FindAndReplace.ToString(), PropertyDefName = PropertyDefName.CaseSensitive.ToString(), DataType = DataType.Bool.ToString(), SequenceNumber = 4, Label = "Match case", DefaultValue = "True", Tooltip = "Case sensitive or not.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.FindAndReplace.ToString(), PropertyDefName = PropertyDefName.WordOnly.ToString(), DataType = DataType.Bool.ToString(), SequenceNumber = 5, Label = "Word only", DefaultValue = "False", Tooltip = "Match whole word only.", Visible = true });
            // DataSelection reuses the FindString property name with the label "Search Pattern".
            // The execution mode chooses between always and once, and the cache mode between
            // source and time. In these initializers Items comes after Visible, which has no
            // effect on the result.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.DataSelection.ToString(), PropertyDefName = PropertyDefName.FindString.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 1, Label = "Search Pattern", DefaultValue = "", Tooltip = "Text to search for.", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.DataSelection.ToString(), PropertyDefName = PropertyDefName.ExecutionMode.ToString(), DataType = DataType.DropDownList.ToString(), SequenceNumber = 2, Label = "Execution Mode", DefaultValue = "always", Tooltip = "Execute always or only once", Visible = true, Items = "always,once" });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.DataSelection.ToString(), PropertyDefName = PropertyDefName.UniqueIdentifier.ToString(), DataType = DataType.String.ToString(), SequenceNumber = 3, Label = "Unique Identifier", DefaultValue = "", Tooltip = "Search field for unique identifer", Visible = true });
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.DataSelection.ToString(), PropertyDefName = PropertyDefName.CacheMode.ToString(), DataType = DataType.DropDownList.ToString(), SequenceNumber = 4, Label = "Cache Mode", DefaultValue = "source", Tooltip = "Decides when the data is deleted", Visible = true, Items = "source,time" });
            // ExpirationInterval is Integer-typed with default "1" and shares its tooltip with
            // CacheMode.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.DataSelection.ToString(), PropertyDefName = PropertyDefName.ExpirationInterval.ToString(), DataType = DataType.Integer.ToString(), SequenceNumber = 5, Label = "ExpirationInterval", DefaultValue = "1", Tooltip = "Decides when the data is deleted", Visible = true });
            // Trace has a single Bool, defaulting to False, that controls whether a record is made
            // even when there are no values.
            PropertyDefTable.Add(new DTO.PropertyDef() { FilterDefName = FilterDefName.Trace.ToString(), PropertyDefName = PropertyDefName.RecordIfnoValues.ToString(), DataType = DataType.Bool.ToString(), SequenceNumber = 1, Label = "Record if no values", DefaultValue = "False", Tooltip = "Record also when there are no values.", Visible = true });

            // One context is opened for the whole pass and disposed by the using block, whether
            // the loop completes or throws. It is passed to every GetByKeys lookup, while the Save
            // call below receives only the new record.
            using (DbContext dbContext = DataBaseSupport.CreateDbContext())
            {

                // Visits the entries in insertion order, with one default lookup per entry. The
                // first build therefore costs as many lookups as there are definitions, plus one
                // save for each entry that has no record yet.
                PropertyDefTable.ForEach(delegate(DTO.PropertyDef propertyDef)
                {
                    // Looks up a stored default by the same string pair that keys the definition.
                    // A record saved under different casing or under an older enum name does not
                    // match.
                    DTO.PropertyDefault propertyDefault = DAL.PropertyDefault.GetByKeys(propertyDef.FilterDefName, propertyDef.PropertyDefName, dbContext);
                    if (propertyDefault != null)
                    {
                        // A stored default always replaces the hardcoded one, even when it is an
                        // empty string. For example, if the record for Resize/Width holds "640",
                        // GetByDefNames("Resize", "Width").DefaultValue returns "640" instead of
                        // "320". Later changes to that record show only after ResetList and a
                        // rebuild.
                        propertyDef.DefaultValue = propertyDefault.DefaultValue;
                    }
                    else
                    {
                        // When no record exists yet, one is created from the hardcoded default, so
                        // that on later builds the GetByKeys lookup above can find it and use its
                        // value. The entry itself keeps its hardcoded default during this build.
                        DAL.PropertyDefault.Save(new DTO.PropertyDefault { FilterDefName = propertyDef.FilterDefName, PropertyDefName = propertyDef.PropertyDefName, DefaultValue = propertyDef.DefaultValue });
                    }
                });
            }

            // Reached only after the pass completes, and returns the now-filled cache. It is the
            // same object that later calls return from the early exit.
            return PropertyDefTable;
        }
    }
}
