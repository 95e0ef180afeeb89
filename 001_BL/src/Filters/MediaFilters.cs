/*
 * Turns one image source into a filtered image file. ApplyFilters fetches the source through a
 * local cache, builds the target file name, and runs ApplyFilterSteps. ApplyFilterSteps loads the
 * image, applies each configured filter in list order and saves the result through a temp file.
 * The file is then moved to its destination, and the source record is saved when timestamps are
 * checked. Cancellation is checked before each stage and before each filter.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using DAL;
using DTO;
using DTO.Enums;
using SyriVik;
using static BL.Transformation;
using static BL.Common;

namespace BL.Filters
{
	public static class MediaFilters
	{
		/// <summary>
		/// Apply filters
		/// </summary>
		/// <param name="dtoTransformation"></param>
		/// <param name="accessSource"></param>
		/// <param name="realSource"></param>
		/// <param name="token"></param>
		/// <returns>Path to saved media-file</returns>
		internal static string ApplyFilters(DTO.Transformation dtoTransformation, DTO.Source accessSource, RealSource realSource, CancellationToken token)
		{
			token.ThrowIfCancellationRequested();

			// Timestamps are checked only when the global IgnoreCheckSourceTimestamp is off and
			// the transformation asks for a check.
			bool checkFileTimestamp = false;
			if (!IgnoreCheckSourceTimestamp)
			{
				checkFileTimestamp = dtoTransformation.CheckSourceTimestamp;
			}
			using (var localCache = new LocalCache(realSource.SourcePath, dtoTransformation.Id, accessSource, token, checkFileTimestamp))
			{
				var sourcePath = localCache.CachedFileName;
				// When the destination is not directly reachable, the file is first written to the
				// configured cache directory, and MoveToDestinationFolder then relocates it.
				var destinationFolder = IsDestinationFolderDirectAccessible(dtoTransformation)
					? dtoTransformation.DestinationDirectory
					: MainConfiguration.GetByKeyAsEnum(MainConfigKey.CacheDirectory).Value;
				string fileName;
				if (!accessSource.Esi)
				{
					fileName = ApplyWildcardNaming(sourcePath, dtoTransformation.FileName, realSource.SourceNumber);
				}
				else
				{
					// take filename from esi-source
					fileName = ApplyEsiNaming(sourcePath, realSource);
				}
				// A name without an extension gets .jpg, so "photo" becomes "photo.jpg". That
				// extension also becomes the temp file's extension in ApplyFilterSteps.
				if (!Path.HasExtension(fileName))
				{
					fileName += ".jpg";
				}
				realSource.TargetPath = Path.Combine(destinationFolder, fileName);
				ApplyFilterSteps(sourcePath, realSource.TargetPath, dtoTransformation, token);
				// TargetPath is replaced by the path the move returns, and that path is the
				// method's result.
				realSource.TargetPath = MoveToDestinationFolder(dtoTransformation, realSource.TargetPath, fileName);
				// The source record is saved only when timestamps were checked and the source is
				// not temporary.
				if (checkFileTimestamp && !accessSource.IsTemporary)
				{
	                using (var dbContext = DataBaseSupport.CreateDbContext())
					{
						DAL.Source.Save(accessSource, dbContext);
					}
				}
				return realSource.TargetPath;
			}
		}

		/// <summary>
		/// Apply filters one after another
		/// </summary>
		/// <param name="sourcePath"></param>
		/// <param name="targetPath"></param>
		/// <param name="dtoTransformation"></param>
		/// <param name="token"></param>
		internal static void ApplyFilterSteps(string sourcePath, string targetPath, DTO.Transformation dtoTransformation, CancellationToken token)
		{
			token.ThrowIfCancellationRequested();

			var image = JalteDor.ImageUtils.LoadImageFromFile(sourcePath);

			// Each filter works on the previous filter's output, so the order of the list is the
			// order the filters are applied.
			foreach (var filter in dtoTransformation.Filters)
			{
				token.ThrowIfCancellationRequested();
				switch (filter.FilterDefNameAsEnum)
				{
					case FilterDefName.Border:
						// int.Parse throws on values that are not numbers, and nothing here
						// catches it.
						int borderWidth = int.Parse(filter.GetPropertyByEnum(PropertyDefName.BorderThickness).PropertyValue);
						var color = GetColorFromNameOrHexValuestring(filter.GetPropertyByEnum(PropertyDefName.BorderColor).PropertyValue);
						// A width of zero or less, or an empty color, skips the border.
						if (borderWidth > 0 && color != Color.Empty)
						{
							Image imageResult = new Bitmap(image.Width + (borderWidth * 2), image.Height + (borderWidth * 2));
							Graphics graphics = Graphics.FromImage(imageResult);
							Pen pen = new Pen(color, borderWidth);
							// The canvas grows by borderWidth on every side, so a 100x50 image
							// with width 10 becomes 120x70. The pen stroke is centered on a
							// rectangle at (5,5) sized 110x60, so it covers the outer 10 pixels,
							// and the image is drawn at (10,10).
							graphics.DrawRectangle(pen, new Rectangle(borderWidth / 2, borderWidth / 2, imageResult.Width - borderWidth, imageResult.Height - borderWidth));
							graphics.DrawImage(image, borderWidth, borderWidth);
							image = (Image)imageResult;
						}
						break;
					case FilterDefName.Crop:
						int cutX1 = int.Parse(filter.GetPropertyByEnum(PropertyDefName.CropX).PropertyValue);
						int cutY1 = int.Parse(filter.GetPropertyByEnum(PropertyDefName.CropY).PropertyValue);
						int cutX2 = int.Parse(filter.GetPropertyByEnum(PropertyDefName.Width).PropertyValue);
						int cutY2 = int.Parse(filter.GetPropertyByEnum(PropertyDefName.Height).PropertyValue);
						var cutrect = new Rectangle(cutX1, cutY1, cutX2, cutY2);
						image = JalteDor.ImageUtils.CutImage(image, cutrect);
						break;
					case FilterDefName.Resize:
						int resizeX2 = int.Parse(filter.GetPropertyByEnum(PropertyDefName.Width).PropertyValue);
						int resizeY2 = int.Parse(filter.GetPropertyByEnum(PropertyDefName.Height).PropertyValue);
						// bool.Parse accepts only "true" or "false", ignoring case.
						var autoAdjustDimensions = bool.Parse(filter.GetPropertyByEnum(PropertyDefName.AspectRatioEnabled).PropertyValue);
						image = JalteDor.ImageUtils.ScaleImage(image, resizeX2, resizeY2, autoAdjustDimensions);
						break;
					case FilterDefName.Rotate:
						int angle = int.Parse(filter.GetPropertyByEnum(PropertyDefName.RotateAngle).PropertyValue);
						string rotateMode = filter.GetPropertyByEnum(PropertyDefName.RotateResizeMode).PropertyValue;
						// This reuses the color variable declared in the Border case, since both
						// cases share the switch's scope.
						color = GetColorFromNameOrHexValuestring(filter.GetPropertyByEnum(PropertyDefName.RotateColor).PropertyValue);
						image = JalteDor.ImageUtils.RotateImage(image, angle, rotateMode, color);
						break;
				}
			}

			string emptyTmpFile = Path.GetTempFileName();
			string extension = Path.GetExtension(targetPath);
			// The changed path is a different file from the empty one GetTempFileName created,
			// which is why the finally block deletes both.
			string tmpFile = Path.ChangeExtension(emptyTmpFile, extension);
			try
			{
				JalteDor.ImageUtils.SaveImage(image, tmpFile);
				// The overwrite flag replaces any existing file at the target.
				File.Copy(tmpFile, targetPath, true);
			}
			catch (Exception ex)
			{
				throw new ApplicationException("Error saving image-file [" + targetPath + "]" + Environment.NewLine + "Message: " + ex.Message, ex);
			}
			finally
			{
				// The temp files are deleted whether the save succeeds or fails.
				File.Delete(tmpFile);
				// File.Delete does not throw when a file is missing, so cleanup also works when
				// SaveImage failed before writing.
				File.Delete(emptyTmpFile);
			}
		}
	}
}
