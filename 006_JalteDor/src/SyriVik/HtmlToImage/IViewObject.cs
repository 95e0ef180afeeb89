using System;
using System.Runtime.InteropServices;

namespace SyriVik.HtmlToImage {
	/// <summary>
	/// The OLE interface through which NpHtml2Image draws the browser's document onto a device
	/// context. Draw is the first method after IUnknown; the rest of the interface is not called.
	/// </summary>
	[ComImport]
	[Guid("0000010D-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IViewObject {
		[PreserveSig]
		int Draw(
			[MarshalAs(UnmanagedType.U4)] uint dwAspect,
			int lindex,
			IntPtr pvAspect,
			[In] IntPtr ptd,
			IntPtr hdcTargetDev,
			IntPtr hdcDraw,
			ref tagRECT lprcBounds,
			ref tagRECT lprcWBounds,
			IntPtr pfnContinue,
			[MarshalAs(UnmanagedType.U4)] uint dwContinue);
	}
}
