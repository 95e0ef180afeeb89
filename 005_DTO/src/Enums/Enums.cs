/*
 * Enumerations for field data types, database kinds and encryption algorithms, plus a converter
 * between EncryptionAlgorithm and text. ToString returns the enum member name, while ToEnum
 * accepts only two spellings, so a round trip through text succeeds only for AES256 and Base64.
 */
#region

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace DTO.Enums
{
    public enum DataType
    {
        Bool,
        Color,
        Directory,
        DropDown,
        DropDownList,
        File,
        Integer,
        Memo,
        Password,
        String,
        Unknown
    }

    public enum DatabaseType
    {
        /// <summary>
        /// These Description texts are display labels. Source.DatabaseTypeAsEnum parses member
        /// names such as MsSql, not these texts.
        /// </summary>
        [Description("Microsoft Access (.mdb)")]
        Access,
        [Description("Microsoft Access 2007 (.accdb)")]
        Access2007,
        [Description("Microsoft SQL Server")]
        MsSql,
        [Description("MySQL")]
        MySql,
    }

    public enum EncryptionAlgorithm
    {
        Base64,
        AES256,
        TripleDES
    }

    public static class EncryptionAlgorithmConvertor
    {
        public static string ToString(EncryptionAlgorithm encryptionAlgorithm)
        {
            return encryptionAlgorithm.ToString();
        }

        public static EncryptionAlgorithm ToEnum(string encryptionAlgorithm)
        {
            // Lowercasing makes the match case-insensitive, so AES256, Aes256 and aes256 all
            // return AES256. A null argument throws when ToLower is called on it.
            if (encryptionAlgorithm.ToLower() == "aes256")
                return EncryptionAlgorithm.AES256;
            if (encryptionAlgorithm.ToLower() == "base64")
                return EncryptionAlgorithm.Base64;
            // Any text not matched above ends here and throws InvalidEnumArgumentException, with
            // the input in the message.
            throw new InvalidEnumArgumentException(encryptionAlgorithm + " is not a valid algorithm.");
        }
    }
}
