using System.Reflection;

[assembly: AssemblyTitle("BrisaNor")]
[assembly: AssemblyVersion("4.6.9129.625")]
