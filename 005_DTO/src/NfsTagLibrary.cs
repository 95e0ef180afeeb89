/*
 * Holds shared definitions for the job XML: the SourceKind enumeration, the TfStatusChanged
 * delegate and the element-name constants. The names are const, so their values are copied into
 * each referencing assembly at compile time. Changing one requires rebuilding those callers, and a
 * changed value no longer matches XML written with the old name.
 */
using System;
using System.Xml.Serialization;
using Cylerio.CommonLibrary.Generic;

namespace DTO
{
    /// <summary>
    /// Legacy is member zero, so it is the default of an unset SourceKind field and the fallback
    /// result of SourceKindConvertor.ConvertToEnum.
    /// </summary>
    public enum SourceKind
    {
        Legacy,
        General,
        RestApi,
        OAuth2,
        Database
    }

    /// <summary>
    /// Has the same shape as EventHandler: a sender object and an EventArgs.
    /// </summary>
    public delegate void TfStatusChanged(object sender, EventArgs e);

    /// <summary>
    ///  tag names in the job xml file 
    /// </summary>
    public static class NfsTagLibrary
    {
        public const string RootElementTag = "items";

        /// <summary>
        /// Element names for the job types. Each constant's value, not its C# name, is what appears
        /// in the XML.
        /// </summary>
        public const string RssFeedTag = "JobXmlDownloadAndConvertToChannel";
        public const string HtmlPageTag = "JobHtmlDownloadAndConvertToImage";
        public const string WebImageTag = "JobImageDownloadAndConvert";
        public const string ChannelTag = "JobChannelReplication";
        public const string ExcelTag = "JobExcelDownloadAndConvertToImage";

        public const string EnabledTag = "Enabled";
        public const string NameTag = "Name";

        public const string IdTag = "Id";
        /// <summary>
        /// The element is written as Url even though the constant is named SourceTag, and the
        /// destination below is written as Dst.
        /// </summary>
        public const string SourceTag = "Url";
        public const string DestinationTag = "Dst";
        /// <summary>
        /// The polling interval is stored under the element name PollTime.
        /// </summary>
        public const string PollingIntervalTag = "PollTime";

        public const string AuthenticationEnabledTag = "Authentication";
        public const string UserNameTag = "UserName";
        /// <summary>
        /// Credentials for the source use UserName and Password. The proxy credentials below have
        /// their own separate elements.
        /// </summary>
        public const string PasswordTag = "Password";

        public const string ProxyEnabledTag = "ProxyEnabled";
        public const string ProxyAddressTag = "ProxyAddress";
        public const string ProxyPortTag = "ProxyPort";
        public const string ProxyAuthenticationEnabledTag = "ProxyAuthenticationEnabled";
        public const string ProxyUserNameTag = "ProxyUserName";
        public const string ProxyPasswordTag = "ProxyPassword";

        /// <summary>
        /// The image tags that follow include the four rectangle coordinates under their bare names
        /// X, Y, Width and Height.
        /// </summary>
        public const string TemplateTag = "Template";
        public const string CutImageTag = "CutImage";
        public const string RectangleTag = "Rect";
        public const string XTag = "X";
        public const string YTag = "Y";
        public const string WidthTag = "Width";
        public const string HeightTag = "Height";
        public const string ScaleImageTag = "ScaleImage";
        public const string BrowserWidthTag = "BrowserWidth";
        public const string BrowserHeightTag = "BrowserHeight";
        public const string WaitTimeTag = "WaitTime";

        //Excel
        public const string SheetNameTag = "SheetName";

        //Measurement and rating
        public const string MinimumTag = "Minimum";
        public const string MaximumTag = "Maximum";
    }
}
