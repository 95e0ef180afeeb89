/*
 * Business-layer access to executed-item records, keyed by a transformation id and a unique id
 * string. Every method is internal and static and passes its arguments straight to the method of
 * the same name in DAL.ExecutedItem, with no added checks or caching.
 */
using System;
using System.Collections.Generic;
using DTO;

namespace BL
{
    public class ExecutedItem
    {
        internal static void Insert(DTO.ExecutedItem executedItem)
        {
            DAL.ExecutedItem.Insert(executedItem);
        }

        internal static bool ItemExists(int transformationId, string uniqueId)
        {
            return DAL.ExecutedItem.ItemExists(transformationId, uniqueId);
        }

        internal static List<String> GetByTransformationId(int transformationId)
        {
            return DAL.ExecutedItem.GetByTransformationId(transformationId);
        }

        internal static void DeleteByTransformationIdAndUniqueId(int transformationId, string uniqueId)
        {
            DAL.ExecutedItem.DeleteByTransformationIdAndUniqueId(transformationId, uniqueId);
        }

        internal static void DeleteByTransformationId(int transformationId)
        {
            DAL.ExecutedItem.DeleteByTransformationId(transformationId);
        }

        /// <summary>
        /// Which records count as expired relative to expirationDateTime is decided in
        /// DAL.ExecutedItem.
        /// </summary>
        internal static void DeleteByTransformationIdAndExpirationDateTime(int transformationId, DateTime expirationDateTime)
        {
            DAL.ExecutedItem.DeleteByTransformationIdAndExpirationDateTime(transformationId, expirationDateTime);
        }

    }
}
