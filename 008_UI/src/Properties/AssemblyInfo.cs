using System.Reflection;
using System.Runtime.InteropServices;

// The program's own attributes, which FormAbout shows (the build writes none: GenerateAssemblyInfo
// is off). The version is the one the application name carries (Constants.ApplicationName).
[assembly: AssemblyTitle("Cylerio Media Server")]
[assembly: AssemblyDescription("Configuration program of the Cylerio Media Server: jobs, transformations, sources and filters, the service and the settings.")]
[assembly: AssemblyCompany("Cylerio")]
[assembly: AssemblyProduct("Cylerio Media Server")]
[assembly: AssemblyCopyright("Copyright © Cylerio")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("4.7.0.0")]
[assembly: AssemblyFileVersion("4.7.0.0")]
[assembly: AssemblyInformationalVersion("4.7")]
