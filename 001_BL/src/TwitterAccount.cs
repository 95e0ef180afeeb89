/*
 * Passes Twitter account reads and saves straight through to DAL.TwitterAccount. Delete adds a
 * usage guard before the DAL delete.
 */
using System;
using System.Collections.Generic;
using DTO;
using Cylerio.CommonLibrary.Extensions;

namespace BL
{
    public static class TwitterAccount
    {
        public static List<DTO.TwitterAccount> GetAllOrderByAccountName()
        {
		    return DAL.TwitterAccount.GetAllOrderByAccountName();
        }

        public static void Save(DTO.TwitterAccount twitterAccount)
        {
            DAL.TwitterAccount.Save(twitterAccount);
        }

        /// <summary>
        /// With setNull true, sources using the account are first reset through
        /// BL.Source.ResetTwitterAccount. With false, the DAL usage text is checked and an
        /// ApplicationException stops the deletion while the account is in use.
        /// </summary>
        public static void Delete(DTO.TwitterAccount twitterAccount, bool setNull)
        {
            if (setNull)
            {
                BL.Source.ResetTwitterAccount(twitterAccount);
            }
            else
            {
                string usageInfo = GetUsageInfo(twitterAccount);
                if (!usageInfo.IsNullOrBlanc())
                {
                    throw new ApplicationException("This Twitter account cannot be deleted because it is in use (" + usageInfo + ").");
                }
            }

            DAL.TwitterAccount.Delete(twitterAccount);
        }

        public static DTO.TwitterAccount GetById(int id)
	    {
		    return DAL.TwitterAccount.GetById(id);
	    }

        /// <summary>
        /// Delete treats the account as unused when IsNullOrBlanc holds for this returned text.
        /// </summary>
        public static string GetUsageInfo(DTO.TwitterAccount twitterAccount)
        {
            return DAL.TwitterAccount.GetFirstUsageInfoByTwitterAccount(twitterAccount);
        }
    }
}
