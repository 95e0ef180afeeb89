/*
 * Business-layer operations on sources, none of which keep state. Lookup and the two account
 * resets hand their arguments unchanged to DAL.Source, and cloning delegates to the DTO's own
 * Clone. SourceIsPreviewable decides from the transformation definition's media type alone.
 */
using DTO;

namespace BL
{
      public static class Source
      {
            public static DTO.Source GetById(
                  int id,
                  int childLevel,
                  DTO.ChangeDetector changeLog)
            {
                  // childLevel and changeLog go to the data layer untouched, so how deep child
                  // objects load and what gets tracked is decided there.
                  DTO.Source result = DAL.Source.GetById(id, childLevel, changeLog);
                  return result;
            }

            internal static DTO.Source Clone(DTO.Source dtoSource,
                  int id, int transformationId, DTO.ChangeDetector changeDetector)
            {
                  // The new id, owning transformation id and change detector are all handed to the
                  // DTO's Clone, and its result is returned as is.
                  DTO.Source doTarget = dtoSource.Clone(id, transformationId, changeDetector);
                  return doTarget;
            }

            internal static void ResetTwitterAccount(DTO.TwitterAccount twitterAccount)
            {
                  DAL.Source.ResetTwitterAccount(twitterAccount);
            }

            internal static void ResetFacebookAccount(DTO.FacebookAccount facebookAccount)
            {
                  DAL.Source.ResetFacebookAccount(facebookAccount);
            }

            /*
             * This method answers true if this transformation's target is a file, a nessecary condition
             * that it can be previewed.
             */
            public static bool SourceIsPreviewable(DTO.Transformation transformation,
                                                   DTO.Source source)
            {
                  // The source is only null-checked; its contents never affect the answer. Only
                  // the Chn, Other and Xml media types return true, and every other type falls
                  // through to false.
                  if (transformation == null || source == null)
                  {
                        return false;
                  }
                  if (transformation.TransformationDef.MediaType == DTO.Enums.MediaType.Chn)
                  {
                        return true;
                  }
                  if (transformation.TransformationDef.MediaType == DTO.Enums.MediaType.Other)
                  {
                        return true;
                  }
                  if (transformation.TransformationDef.MediaType == DTO.Enums.MediaType.Xml)
                  {
                        return true;
                  }

                  return false;
            }

      }
}
