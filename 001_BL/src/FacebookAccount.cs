/*
 * Passes Facebook account reads and saves straight through to the data-layer class of the same
 * name, adding one rule on delete. Delete either first detaches the account from sources through
 * Source.ResetFacebookAccount, or refuses to go on when GetUsageInfo reports a use. Only after
 * that step does the data-layer delete run.
 */
using DTO;
using System;
using System.Collections.Generic;
using SysExt = Cylerio.CommonLibrary.Extensions.Extensions;


namespace BL
{
    public static class FacebookAccount
    {
        public static List<DTO.FacebookAccount> GetAllOrderByAccountName()
        {
            return DAL.FacebookAccount.GetAllOrderByAccountName();
        }

        public static void Save(DTO.FacebookAccount facebookAccount)
        {
            DAL.FacebookAccount.Save(facebookAccount);
        }

        public static void Delete(DTO.FacebookAccount facebookAccount, bool setNull)
        {
            // With setNull true, uses are reset before deleting instead of blocking the delete.
            if(setNull)
            {
                Source.ResetFacebookAccount(facebookAccount);
            }
            else
            {
                var usageInfo = GetUsageInfo(facebookAccount);
                // Non-blank usage text aborts the delete and is quoted in the exception message.
                if(SysExt.IsNullOrBlanc(usageInfo) == false)
                {
                    var msg = $"This Facebook account cannot be deleted because it is in use ({usageInfo}).";
                    throw new ApplicationException(msg);
                }
            }
            
            DAL.FacebookAccount.Delete(facebookAccount);
        }

        internal static DTO.FacebookAccount GetById(int id)
        {
            return DAL.FacebookAccount.GetById(id);
        }

        internal static DTO.FacebookAccount GetByfacebookId(string facebookId)
        {
            return DAL.FacebookAccount.GetByFacebookId(facebookId);
        }

        public static string GetUsageInfo(DTO.FacebookAccount facebookAccount)
        {
            return DAL.FacebookAccount.GetFirstUsageInfoByFacebookAccount(facebookAccount);
        }
    }
}
