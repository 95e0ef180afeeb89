/*
 * Checks and runs a step that reads one database source through exactly one filter. Process first
 * calls Validate, which gathers every problem into one text; when that text is non-empty, Validate
 * marks the transformation as Error and Process stops. A valid step gets its destination folder
 * created. It is marked Skipped when the target already exists and overwriting is off. Otherwise
 * its destination folder is cleaned and the single source is passed to
 * SourceProcessor.ProcessSource.
 */
using DTO;
using DTO.Enums;
using Cylerio.CommonLibrary;
using Cylerio.CommonLibrary.Extensions;
using System;
using System.Text;

namespace BL.Transformations
{
    static class Database2Xml
    {
        #region internal methods
        internal static void Process(DTO.Job dtoJob, DTO.Transformation dtoTransformation, System.Threading.CancellationToken token, bool overwriteTarget)
        {
            // Validate has already set the Error status and StatusInfo when it returns text, so
            // only the early return is left to do here.
            if (Validate(dtoTransformation).IsNullOrBlanc() == false)
                return;

            // The folder is created before the existence check, so it exists even when the step
            // ends as Skipped.
            Transformation.CreateDestinationFolder(dtoTransformation);

            if ((overwriteTarget == false) && Common.TargetExists(dtoTransformation))
            {
                //skip transformation when file already exists on target location
                dtoTransformation.StatusAsEnum = TfStatus.Skipped;
                dtoTransformation.StatusInfo = "skipped";
                return;
            }

            Transformation.CleanDestinationFolder(dtoTransformation);
            // Sources[0] is present here because Validate rejects zero or several sources, so
            // reaching this line means there is exactly one.
            SourceProcessor.ProcessSource(dtoTransformation, dtoTransformation.Sources[0], token);
        }
        internal static string Validate(DTO.Transformation transformation)
        {
            StringBuilder errors = new StringBuilder();
            // Destination messages come first in the collected text, and the database and filter
            // checks below append after them, one message per line.
            errors.Append(Transformation.ValidateFileDestination(transformation, false));

            // 1 Source
            if (transformation.Sources.Count == 0)
            {
                errors.AppendLine("No source specified");
            }
            else if (transformation.Sources.Count > 1)
            {
                errors.AppendLine("Only one source allowed");
            }
            else
            {
                DTO.Source _source = transformation.Sources[0];
                // Each database type adds its own checks, and an unlisted type adds one message.
                // The password and timeout checks below still run in every case.
                switch (_source.DatabaseTypeAsEnum)
                {
                    case DatabaseType.Access:
                        // File-based databases, Access and Access 2007, need a valid path.
                        // Server-based ones, MsSql and MySql, need only non-blank server and
                        // database names.
                        if (Common.IsValidPath(_source.Database, "") == false)
                        {
                            errors.AppendLine("Database is not valid: [" + _source.Database + "].");
                        }
                        // The workgroup file is optional: a blank value passes, and only a
                        // non-blank one must be a valid path.
                        if ((_source.Workgroupfile.IsNullOrBlanc() == false) && (Common.IsValidPath(_source.Workgroupfile, "") == false))
                        {
                            errors.AppendLine("Workgroup is not valid: [" + _source.Workgroupfile + "].");
                        }
                        break;

                    case DatabaseType.Access2007:
                        if (Common.IsValidPath(_source.Database, "") == false)
                        {
                            errors.AppendLine("Database is not valid: [" + _source.Database + "].");
                        }
                        break;

                    case DatabaseType.MsSql:
                        if (_source.Server.IsNullOrBlanc())
                        {
                            errors.AppendLine("Servername cannot be empty.");
                        }
                        if (_source.Database.IsNullOrBlanc())
                        {
                            errors.AppendLine("Database cannot be empty.");
                        }
                        break;

                    case DatabaseType.MySql:
                        if (_source.Server.IsNullOrBlanc())
                        {
                            errors.AppendLine("Servername cannot be empty.");
                        }
                        if (_source.Database.IsNullOrBlanc())
                        {
                            errors.AppendLine("Database cannot be empty.");
                        }
                        break;

                    default:
                        errors.AppendLine("Invalid databasetype.");
                        break;
                }
                // For example, a password of "x" with a blank user id adds a message, while a
                // blank password passes whatever the user id is.
                if ((_source.PassWord.IsNullOrBlanc() == false) && (_source.UserId.IsNullOrBlanc()))
                {
                    errors.AppendLine("Password without a userid.");
                }
                // Zero and negative timeouts are both rejected; 1 is the smallest accepted value.
                if (_source.TimeoutSec < 1)
                {
                    errors.AppendLine("Timeout must be > 0.");
                }
            }

            // 1 Filter
            if (transformation.Filters.Count == 0)
            {
                errors.AppendLine("No filter specified");
            }
            else if (transformation.Filters.Count > 1)
            {
                errors.AppendLine("Only one filter allowed");
            }
            else
            {
                // A non-empty result from RepairFilters counts as an error, and the table tag and
                // SQL checks are then not run.
                string repaired = Transformation.RepairFilters(transformation);
                if (repaired.IsNullOrBlanc() == false)
                {
                    errors.AppendLine("Repaired: ");
                    errors.AppendLine(repaired);
                }
                else
                {
                    DTO.Filter _filter = transformation.Filters[0];
                    // A null property value becomes "", so the checks below receive a string
                    // instead of null.
                    string sqlSelectCommand = _filter.GetPropertyByEnum(PropertyDefName.DbSqlSelect).PropertyValue ?? "";
                    if ((_filter.GetPropertyByEnum(PropertyDefName.DbTableTag).PropertyValue ?? "").IsNullOrBlanc())
                    {
                        errors.AppendLine("Table tag cannot be empty");
                    }
                    if (Common.IsValidSqlSelect(sqlSelectCommand) == false)
                    {
                        errors.AppendLine("Invalid sql select command");
                    }
                }
            }

            // Any collected text, including a repair report, makes the step fail. StatusInfo gets
            // only the collected lines, while the returned text adds a heading with the
            // transformation name.
            if (errors.Length > 0)
            {
                transformation.StatusAsEnum = TfStatus.Error;
                transformation.StatusInfo = errors.ToString();

                return "Transformation [" + transformation.TransformationName + "] has errors:" + Environment.NewLine + errors.ToString();
            }
            return "";
        }
        #endregion
    }
}
