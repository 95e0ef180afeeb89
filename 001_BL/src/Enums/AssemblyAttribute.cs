namespace BL.Enums
{
	/// <summary>
	/// Lists the name of the attributes defined in the assembly.
	/// </summary>
	public enum AssemblyAttribute
	{
		/// <summary>
		/// The title of the product.
		/// </summary>
		Title,
		/// <summary>
		/// A description of the product.
		/// </summary>
		Description,
		/// <summary>
		/// Toggles debug vs. release build code.
		/// </summary>
		Configuration,
		/// <summary>
		/// The company that created the product.
		/// </summary>
		Company,
		/// <summary>
		/// The product's name.
		/// </summary>
		Product,
		/// <summary>
		/// The copyright holder of the product.
		/// </summary>
		Copyright,
		/// <summary>
		/// Current trademark holder(s).
		/// </summary>
		Trademark,
		/// <summary>
		/// The country, language, and culture associated with the class
		/// </summary>
		Culture,
		/// <summary>
		/// The class number in the form major.minor.build.revision.
		/// </summary>
		Version,
		/// <summary>
		/// The Win32 File version.  This is usually the same as Version.
		/// </summary>
		FileVersion,
		/// <summary>
		/// An informational version of the class.
		/// </summary>
		InformationalVersion
	}
}
