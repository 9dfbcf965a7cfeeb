/*
 * Applies the Version constant as the assembly version; Info is empty.
 */
[assembly: System.Reflection.AssemblyVersion(AssemblyConstants.Version)]

internal static class AssemblyConstants
{
	internal const string Version = "1.1.52.241";
	internal const string Info = "";
}
