using System.Reflection;
using System.Runtime.CompilerServices;

// Version, company and product come from the shared build settings (Directory.Build.props).
[assembly: AssemblyTitle("zenmeVel")]
[assembly: AssemblyDescription("Copies, updates and exports data between databases and files.")]
[assembly: AssemblyCopyright("Copyright © bravara")]
[assembly: InternalsVisibleTo("zenmeVel.Tests")]
