/*
 * Static wrappers that pass every call, with the same arguments, straight to DAL.EmbeddedItem and
 * return its result unchanged, adding no checks or state of their own. The class is abstract and
 * has only internal static members, so it is never instantiated and only code in the same assembly
 * can call it.
 */
using System.Collections.Generic;

namespace BL {
    public abstract class EmbeddedItem {

        internal static List<DTO.EmbeddedItem> GetByJobId(int jobId, int childLevel) {
            return DAL.EmbeddedItem.GetByJobId(jobId, childLevel);
        }

        internal static List<DTO.EmbeddedItem> GetBySourceId(int sourceId, int childLevel) {
            return DAL.EmbeddedItem.GetBySourceId(sourceId, childLevel);
        }

        internal static void Insert(DTO.EmbeddedItem embeddedItem) {
            DAL.EmbeddedItem.Insert(embeddedItem);
        }

        internal static void Delete(DTO.EmbeddedItem embeddedItem) {
            DAL.EmbeddedItem.Delete(embeddedItem);
        }

        /// <summary>
        /// The filenames, job id and source id go to DAL.EmbeddedItem.ProcessList as one batch
        /// call.
        /// </summary>
        internal static void ProcessEmbeddedItems(IEnumerable<string> embeddedFilenames, int jobId, int sourceId) {
            DAL.EmbeddedItem.ProcessList(embeddedFilenames, jobId, sourceId);
        }

        internal static void DeleteByJobId(int jobId) {
            DAL.EmbeddedItem.DeleteByJobId(jobId);
        }

        internal static void DeleteBySourceId(int sourceId) {
            DAL.EmbeddedItem.DeleteBySourceId(sourceId);
        }

        internal static bool ItemExists(int sourceId, string item) {
            return DAL.EmbeddedItem.ItemExists(sourceId, item);
        }

        internal static DTO.EmbeddedItem GetByJobIdAndItem(int jobId, string sourcePath) {
            return DAL.EmbeddedItem.GetByJobIdAndItem(jobId, sourcePath);
        }

    }
}
